// Stands in for DOTween's LoopType enum.
namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }
}
