/*
 * Maps a progress value t through an easing curve and blends a start and end value with the
 * result, as s + (e - s) * curve(t). TweenD holds the curves in double precision, TweenF wraps a
 * few of them for float callers by casting the double result, and Tween applies either kind to
 * scalars and, component by component, to Vector2 and Vector3. SpringDamperVector3 uses
 * InterpVector3 with the linear curve to spread an input across sub-steps.
 */
using System;
using UnityEngine;

namespace CYREVIK {
/// <summary>
/// utility of t-parameter function
/// </summary>
public static class Tween {
    public static float InterpFloat(TweenF.InterpFunc func, 
                                    float t, float s, float e) {
        // Example: s 10, e 20 and a curve value of 0.25 give 12.5; curve values below 0 or above
        // 1, as from the back or elastic curves, extrapolate past s or e.
        float v = func(t);
        return ((e - s) * v + s);
    }
    public static double InterpFloat(TweenD.InterpFunc func,
                                     double t, double s, double e) {
        double v = func(t);
        return ((e - s) * v + s);
    }
    public static Vector2 InterpVector2(TweenF.InterpFunc func, float t,
                                        Vector2 s, Vector2 e) {
        float v = func(t);
        return new Vector2((e.x - s.x) * v + s.x, (e.y - s.y) * v + s.y);
    }
    public static Vector3 InterpVector3(TweenF.InterpFunc func, float t,
                                        Vector3 s, Vector3 e) {
        // One curve value is shared by all three components, so the result stays on the straight
        // line through s and e.
        float v = func(t);
        return new Vector3((e.x - s.x) * v + s.x, (e.y - s.y) * v + s.y,
                           (e.z - s.z) * v + s.z);
    }
}

public static class TweenD {
    public delegate double InterpFunc(double t);
    /// <summary>
    /// Same formula as the double overload of Tween.InterpFloat.
    /// </summary>
    public static double Interp(InterpFunc func, double t, double s, double e) {
        double v = func(t);
        return ((e - s) * v + s);
    }
    // Linear interpolation (no easing)
    public static double Linear(double t) {
        return t;
    }
    // Sinusoidal easing; s: 0, e: 1
    public static double CurveSineEaseIn(double t) {
        return(1d - System.Math.Cos(t * System.Math.PI / 2));
    }
    public static double CurveSineEaseOut(double t) {
        return(System.Math.Sin(t * System.Math.PI / 2));
    }
    public static double CurveSineEaseInOut(double t) {
        return(0.5d * (1d - System.Math.Cos(t * System.Math.PI)));
    }
    // Quadratic easing; p0 = 0, p1 = 1
    public static double CurveQuadraticEaseIn(double t) {
        return(t * t);
    }
    public static double CurveQuadraticEaseOut(double t)    {
        return(-t * (t - 2));
    }
    public static double CurveQuadraticEaseInOut(double t) {
        // The two halves meet at t 0.5, where both give 0.5.
        if (t < 0.5) {
            return(2 * t * t);
        } else {
            return((-2 * t * t) + (4 * t) - 1);
        }
    }
    // Cubic easing; p0 = 0, p3 = 1
    public static double CurveCubicEaseIn(double t) {
        return(t * t * t);
    }
    public static double CurveCubicEaseOut(double t) {
        double f = (t - 1);
        return(f * f * f + 1);
    }
    public static double CurveCubicEaseInOut(double t) {
        if (t < 0.5) {
            return(4 * t * t * t);
        } else {
            double f = ((2 * t) - 2);
            return(0.5 * f * f * f + 1);
        }
    }
    // Quartic easing; p0 = 0, p4 = 1
    public static double CurveQuarticEaseIn(double t) {
        return(t * t * t * t);
    }
    public static double CurveQuarticEaseOut(double t) {
        double f = (t - 1);
        // Since 1 - t equals -f, this is 1 - f^4.
        return(f * f * f * (1 - t) + 1);
    }
    public static double CurveQuarticEaseInOut(double t) {
        if (t < 0.5) {
            return(8 * t * t * t * t);
        } else {
            double f = (t - 1);
            return(-8 * f * f * f * f + 1);
        }
    }
    // Quintic easing; p0 = 0, p5 = 1
    public static double CurveQuinticEaseIn(double t) {
        return(t * t * t * t * t);
    }
    public static double CurveQuinticEaseOut(double t) {
        double f = (t - 1);
        return(f * f * f * f * f + 1);
    }
    public static double CurveQuinticEaseInOut(double t) {
        if (t < 0.5) {
            return(16 * t * t * t * t * t);
        } else {
            double f = ((2 * t) - 2);
            return(0.5 * f * f * f * f * f + 1);
        }
    }
    // Exponential easing; p0 = 0, p3 = 1
    public static double CurveExponentialEaseIn(double t) {
        // The formula alone gives 2^-10, about 0.000977, at t 0, so t 0 is returned directly to
        // make the curve start at exactly 0.
        return (t == 0.0) ? t : System.Math.Pow(2, 10 * (t - 1));
    }
    public static double CurveExponentialEaseOut(double t) {
        // Likewise the formula gives 1 - 2^-10 at t 1, so t 1 is returned to end at exactly 1.
        return (t == 1.0) ? t : 1 - System.Math.Pow(2, -10 * t);
    }
    public static double CurveExponentialEaseInOut(double t) { 
        if (t == 0.0 || t == 1.0) {
            return t;
        } else if (t < 0.5){
            return 0.5 * System.Math.Pow(2, (20 * t) - 10);
        } else {
            return -0.5 * System.Math.Pow(2, (-20 * t) + 10) + 1;
        }
    }
    // Circular easing; p0 = 0, p1 = 1
    public static double CurveCircularEaseIn(double t) {
        // For t outside [-1, 1] the square-root argument is negative and Math.Sqrt returns NaN.
        return 1 - System.Math.Sqrt(1 - (t * t));
    }
    public static double CurveCircularEaseOut(double t) {
        // Equals sqrt(1 - (1 - t)^2), the mirror of the ease-in circle; NaN for t outside [0, 2].
        return System.Math.Sqrt((2 - t) * t);
    }
    public static double CurveCircularEaseInOut(double t) {
        if (t < 0.5) {
            return 0.5 * (1 - System.Math.Sqrt(1 - 4 * (t * t)));
        } else {
            return 0.5 * (System.Math.Sqrt(-((2 * t) - 3) * ((2 * t) - 1)) + 1);
        }
    }
    // Elastic easing; exponentially decaying sine wave; 
    // p0 = 0, p5 = 1
    public static double CurveElasticEaseIn(double t) {
        // At t 1 the sine term is sin(6.5 pi) = 1 and the power term is 1, so the curve ends at 1;
        // for smaller t the 2^(10(t-1)) factor shrinks the oscillation toward 0.
        return System.Math.Sin(13 * (System.Math.PI / 2) * t) 
                    * System.Math.Pow(2, 10 * (t - 1));
    }
    public static double CurveElasticEaseOut(double t) {
        // At t 0 the sine term is sin(-6.5 pi) = -1 and the power term is 1, so the curve starts
        // at 0.
        return System.Math.Sin(-13 * (System.Math.PI / 2) * (t + 1)) 
                    * System.Math.Pow(2, -10 * t) + 1;
    }
    public static double CurveElasticEaseInOut(double t) {
        if (t < 0.5) {
            return(0.5 * System.Math.Sin(13 * (System.Math.PI/2)*(2 * t)) 
                        * System.Math.Pow(2, 10 * ((2 * t) - 1)));
        } else {
            return(0.5 * (System.Math.Sin(-13 * (System.Math.PI/2)
                        * ((2 * t - 1) + 1)) * System.Math.Pow(2, -10 
                        * (2 * t - 1)) + 2));
        }
    }
    // Back easing; p0 = 0, p3 = 1
    public static double CurveBackEaseIn(double t) {
        // Dips below 0 before rising: at t 0.5 it gives 0.125 - 0.5 = -0.375.
        return t * t * t - t * System.Math.Sin(t * System.Math.PI);
    }
    public static double CurveBackEaseOut(double t) {
        // Mirrors the ease-in as 1 - in(1 - t), so it overshoots above 1: at t 0.5 it gives 1.375.
        double f = (1 - t);
        return 1 - (f * f * f - f * System.Math.Sin(f * System.Math.PI));
    }
    public static double CurveBackEaseInOut(double t) {
        if (t < 0.5) {
            double f = 2 * t;
            return 0.5 * (f * f * f - f * System.Math.Sin(f 
                                                    * System.Math.PI));
        } else {
            // f runs from 1 down to 0 over the second half, mirroring the first half around the
            // point (0.5, 0.5).
            double f = (1 - (2*t - 1));
            return 0.5 * (1 - (f * f * f - f * System.Math.Sin(f 
                                                    * System.Math.PI))) + 0.5;
        }
    }
    // Bounce easing; p0 = 0, p1 = 1
    public static double CurveBounceEaseIn(double t) {
        // Mirror of the ease-out, so the bounces come near the start instead of the end.
        return 1 - CurveBounceEaseOut(1 - t);
    }
    public static double CurveBounceEaseOut(double t) {
        // Four parabola pieces that each reach 1 at their right-hand joint (t 4/11, 8/11, 9/10 and
        // 1); between joints the curve dips, to 0.7 at t 6/11 in the second piece.
        if (t < 4/11.0) {
            return (121 * t * t)/16.0;
        }
        else if (t < 8/11.0) {
            return (363/40.0 * t * t) - (99/10.0 * t) + 17/5.0;
        }
        else if (t < 9/10.0) {
            return (4356/361.0 * t * t) - (35442/1805.0 * t) + 16061/1805.0;
        }
        else {
            return (54/5.0 * t * t) - (513/25.0 * t) + 268/25.0;
        }
    }
    public static double CurveBounceEaseInOut(double t) {
        if (t < 0.5) {
            // Each half runs its bounce curve at double speed over half of the output range.
            return 0.5 * CurveBounceEaseIn(t*2);
        } else {
            return 0.5 * CurveBounceEaseOut(t * 2 - 1) + 0.5;
        }
    }
}

/// <summary>
/// The float twin of TweenD, for the curves that the float callers use.
/// </summary>
public static class TweenF {
    public delegate float InterpFunc(float t);
    public static float Linear(float t) {
        return t;
    }
    public static float CurveSineEaseInOut(float t) {
        // The float t widens to double implicitly; only the result is narrowed back to float.
        return (float)TweenD.CurveSineEaseInOut(t);
    }
    public static float CurveCubicEaseIn(float t) {
        return (float)TweenD.CurveCubicEaseIn(t);
    }
    public static float CurveQuarticEaseIn(float t) {
        return (float)TweenD.CurveQuarticEaseIn(t);
    }
    public static float CurveBackEaseOut(float t) {
        return (float)TweenD.CurveBackEaseOut(t);
    }
}

} // namespace CYREVIK
