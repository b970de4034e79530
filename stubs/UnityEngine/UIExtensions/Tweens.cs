// Stand-in for the UI extensions' tween namespace: the game names it in using lines and calls nothing of it.
namespace UnityEngine.UI.Extensions.Tweens
{
    public interface ITweenValue
    {
    }
}
