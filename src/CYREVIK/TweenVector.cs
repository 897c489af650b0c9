/*
 * Linear interpolation helpers that run a time value through a caller-supplied easing function and
 * blend each vector component from start to end by the eased factor.
 */
namespace CYREVIK
{
    using UnityEngine;

    public static class TweenVector
    {
        public static Vector2 InterpVector2(TweenF.InterpFunc func, float t, Vector2 s, Vector2 e)
        {
            // The eased factor can fall outside 0 to 1; the result then overshoots s or e, because
            // nothing clamps it.
            var tf = func(t);
            return new Vector2((e.x - s.x) * tf + s.x,
                               (e.y - s.y) * tf + s.y);
        }

        public static Vector3 InterpVector3(TweenF.InterpFunc func, float t, Vector3 s, Vector3 e)
        {
            var tf = func(t);
            return new Vector3((e.x - s.x) * tf + s.x,
                               (e.y - s.y) * tf + s.y,
                               (e.z - s.z) * tf + s.z);
        }
    }
}
