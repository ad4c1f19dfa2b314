// Stand-in for the Boo language runtime: the Hash table and the equality operator UnityScript compiles to.
using System;
using System.Collections;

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

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is float || value is double || value is short || value is byte || value is decimal;
        }
    }
}
