// Stands in for DOTween's Ease enum (the curves the game names, plus the default OutQuad).
namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutCubic, OutQuint, InOutCubic, InOutExpo }
}
