// Stand-in for DOTween (DG.Tweening): plain headless implementation, not the plug-in.
// Public types, enums, delegates and the DOTween entry class.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InBack,
        OutBack,
        OutCubic,
        OutExpo,
        Flash,
        // The default ease of every tweener (sequences run linearly).
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }

    public enum PathType
    {
        CatmullRom
    }

    public enum PathMode
    {
        Full3D
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // The live top-level tweeners made on that target (kept ones included), or null if none.
        public static System.Collections.Generic.List<Tween> TweensByTarget(object target)
        {
            System.Collections.Generic.List<Tween> list = TweenRunner.All().FindAll(t => t.active && t.HasTarget(target));
            return list.Count > 0 ? list : null;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter();
                return t => setter(from + (endValue - from) * t);
            });
        }

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                double from = getter();
                return t => setter(from + (endValue - from) * t);
            });
        }
    }
}
