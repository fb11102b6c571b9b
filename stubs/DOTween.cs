// A stand-in for the DOTween library, not its code: VehicalSelection names the namespace and calls nothing in it.
namespace DG.Tweening { }
