// Stand-in for DOTween's TweenCallback (DG.Tweening, not available here): a callback without arguments.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
