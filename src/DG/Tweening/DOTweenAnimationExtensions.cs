/*
 * Tests whether a component is a T or a subclass of T; null gives false.
 */
namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        public static bool IsSameOrSubclassOf<T>(this UnityEngine.Component t)
        {
            return t is T;
        }
    }
}
