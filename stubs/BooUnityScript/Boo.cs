// Stand-in for the Boo language runtime: the Hash table and the dynamic operators UnityScript compiles to.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang
{
    [Serializable]
    public class Hash : Hashtable
    {
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // Numbers compare by value whatever their type; anything else as object.Equals does.
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null || rhs == null)
                return lhs == rhs;
            if (IsNumber(lhs) && IsNumber(rhs))
                return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }

        // A string on either side joins the two as text ("via_" + 3 is "via_3"); two numbers add.
        public static object op_Addition(object lhs, object rhs)
        {
            if (lhs is string || rhs is string)
                return Text(lhs) + Text(rhs);
            if (lhs is int a && rhs is int b)
                return a + b;
            return Convert.ToDouble(lhs) + Convert.ToDouble(rhs);
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value))
                return value;
            return Convert.ChangeType(value, toType);
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is float || value is double || value is short || value is byte || value is decimal;
        }

        private static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
