// Stand-in for I2 Localization's ScriptLocalization, with the game's extensions GetWithPara and
// GetWithMultyContents that fill "{key}" parameters into the text.
using System.Collections.Generic;
using System.Text;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        /// <summary>
        /// The term's text in the current language; a missing term gives the term itself.
        /// </summary>
        public static string Get(string term)
        {
            return Get(term, false);
        }

        /// <summary>
        /// As Get(term). The texts are left to right, so fixForRTL changes nothing.
        /// </summary>
        public static string Get(string term, bool fixForRTL)
        {
            string translation = LocalizationManager.GetTranslation(term);
            return translation ?? term;
        }

        public static string GetWithPara(string term, Dictionary<string, string> para)
        {
            return GetWithPara(term, para, false);
        }

        /// <summary>
        /// The term's text with each "{key}" replaced by the value of that key in para (key "1"
        /// fills "{1}").
        /// </summary>
        public static string GetWithPara(string term, Dictionary<string, string> para, bool fixForRTL)
        {
            string text = Get(term, fixForRTL);
            if (text == null || para == null)
            {
                return text;
            }
            StringBuilder result = new StringBuilder(text.Length);
            int start = 0;
            while (start < text.Length)
            {
                int open = text.IndexOf('{', start);
                int close = open < 0 ? -1 : text.IndexOf('}', open + 1);
                if (close < 0)
                {
                    break;
                }
                string value;
                result.Append(text, start, open - start);
                if (para.TryGetValue(text.Substring(open + 1, close - open - 1), out value))
                {
                    result.Append(value);
                    start = close + 1;
                }
                else
                {
                    result.Append('{');
                    start = open + 1;
                }
            }
            result.Append(text, start, text.Length - start);
            return result.ToString();
        }

        /// <summary>
        /// The term's text with "{0}", "{1}", ... replaced by the contents in order.
        /// </summary>
        public static string GetWithMultyContents(string term, bool fixForRTL, params string[] contents)
        {
            Dictionary<string, string> para = new Dictionary<string, string>();
            if (contents != null)
            {
                for (int i = 0; i < contents.Length; i++)
                {
                    para[i.ToString()] = contents[i];
                }
            }
            return GetWithPara(term, para, fixForRTL);
        }
    }
}
