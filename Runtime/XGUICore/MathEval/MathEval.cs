/*
 * Wraps addition, subtraction, multiplication and division of doubles, and addition and
 * subtraction of Vector2, as instance methods.
 */
using System.Linq.Expressions;

using XGUICore;
using XGUICore.UI;
#pragma warning disable 0219
namespace XGUICore.MathEval
{
    class MathEval<T>
    {
        public double AddNumbers(double v1, double v2)
        {
            return v1 + v2;
        }
        public double SubtractNumbers(double v1, double v2)
        {
            return v1 - v2;
        }
        public double MultiplyNumbers(double v1, double v2)
        {
            return v1 * v2;
        }
        public double DivideNumbers(double v1, double v2)
        {
            // Double division does not throw: v2 of 0 gives Infinity or NaN.
            return v1 / v2;
        }

        public UnityEngine.Vector2 AddVector2(UnityEngine.Vector2 v1, UnityEngine.Vector2 v2)
        {
            // Vector2 operators work per component.
            return v1 + v2;
        }

        public UnityEngine.Vector2 SubtractVector2(UnityEngine.Vector2 v1, UnityEngine.Vector2 v2)
        {
            return v1 - v2;
        }

    }
}
