using Lormero;
using Xunit;

public class NumberTests
{
    [Fact]
    public void SumsAndDifferencesOfNumbersOfDifferentSignAndScaleAreRight()
    {
        // The result takes the sign of the larger operand: -5000 + 3 is -4997, not 4997.
        Assert.Equal(-4997, (new Number(-5000) + new Number(3)).ToDouble(), 6);
        Assert.Equal(-5003, (new Number(-5000) + new Number(-3)).ToDouble(), 6);

        Assert.Equal(4997, (new Number(-3) - new Number(-5000)).ToDouble(), 6);
        Assert.Equal(5003, (new Number(3) - new Number(-5000)).ToDouble(), 6);
        Assert.Equal(-5003, (new Number(-5000) - new Number(3)).ToDouble(), 6);
        // Past the precision the smaller operand is lost, not the sign.
        Assert.Equal(new Number(-1, 10), new Number(1) - new Number(1, 10));
    }

    [Fact]
    public void NegativeNumbersTruncateLikePositiveOnes()
    {
        // Truncation goes toward zero, so -567.8 becomes -567 and not -568.
        Assert.Equal(new Number(-567), Mathn.Truncate(new Number(-567.8)));
        Assert.True(new Number(-567.8).AlmostEquals(new Number(-567.1)));
    }
}
