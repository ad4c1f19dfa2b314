// Stand-in for the UnityScript runtime: its growable Array and the parseInt builtin.
using System;
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
    [Serializable]
    public class Array : ArrayList
    {
        public int length
        {
            get { return Count; }
        }
    }

    public static class UnityBuiltins
    {
        // Reads the leading integer of the text, as JavaScript's parseInt does; 0 when there is none.
        public static int parseInt(string value)
        {
            string text = value.Trim();
            int end = 0;
            if (end < text.Length && (text[end] == '-' || text[end] == '+'))
                end++;
            while (end < text.Length && char.IsDigit(text[end]))
                end++;
            int result;
            return int.TryParse(text.Substring(0, end), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out result) ? result : 0;
        }
    }
}
