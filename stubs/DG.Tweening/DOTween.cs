// Stand-in for DOTween, which can't be had here: only its namespace, which MainMenuManager names and does not use.
namespace DG.Tweening
{
}
