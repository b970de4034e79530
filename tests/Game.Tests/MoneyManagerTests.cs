/*
 * Checks spending against a money manager started at 100, and that the planet currency of one
 * planet index is kept apart from another's.
 */
using Lormero;
using Xunit;

public class MoneyManagerTests
{
    [Fact]
    public void SpendTakesTheAmountAwayAndRefusesWhatIsNotThere()
    {
        var money = new MoneyManager(null, new Number(100));

        Assert.True(money.CanSpend(new Number(100)));
        Assert.True(money.Spend(new Number(30)));
        Assert.Equal(70, money.Current.ToDouble(), 6);

        // 71 is one more than the 70 left, so both the check and the spend refuse it and the
        // balance stays at 70.
        Assert.False(money.CanSpend(new Number(71)));
        Assert.False(money.Spend(new Number(71)));
        Assert.Equal(70, money.Current.ToDouble(), 6);
    }

    [Fact]
    public void EachPlanetKeepsItsOwnCurrency()
    {
        var currency = new GlobalCurrency();
        currency.SetPlanetCurrency(1, new Number(5));

        Assert.Equal(Number.Zero, currency.GetPlanetCurrency(0));
        Assert.Equal(new Number(5), currency.GetPlanetCurrency(1));
    }
}
