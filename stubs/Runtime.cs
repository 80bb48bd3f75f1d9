// Stand-in for the script runtime that the game's compiled scripts call
// (Boo.Lang.Runtime.RuntimeServices, UnityScript.Lang.UnityBuiltins).
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // The scripts' "+" on a string and anything else: the two joined as text, numbers written as
        // the device's culture writes them.
        public static string op_Addition(object lhs, object rhs) => Convert.ToString(lhs) + Convert.ToString(rhs);
        public static float UnboxSingle(object value) => Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static int parseInt(float value) => (int)value;
    }
}
