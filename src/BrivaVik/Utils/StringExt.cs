/*
 * Extension that replaces each span from a # to the next # (with at least one character between)
 * with replaceText. For example, "a #b# c" becomes "a X c".
 */
using UnityEngine;
using System.Text.RegularExpressions;

namespace BrivaVik.Utils {
    public static class StringExt {
        public static string ReplaceHashtag(this string input, string replaceText) {
            string pattern = @"#(.+?)#";

            string result = Regex.Replace(input, pattern, replaceText);

            return result;
        }
    }
}
