// Stand-in for I2 Localization's LanguageSource: the terms of each language, read from a JSON text
// asset of the form {"English": {"term": "text", ...}, ...}.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace I2.Loc
{
    public class LanguageSource
    {
        readonly string m_Name;
        readonly List<string> m_Languages = new List<string>();
        readonly Dictionary<string, Dictionary<string, string>> m_Terms = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Reads the languages and terms of the JSON text; the name is the asset it came from.
        /// </summary>
        public LanguageSource(string name, string json)
        {
            m_Name = name;
            JObject root = JObject.Parse(json);
            foreach (JProperty language in root.Properties())
            {
                Dictionary<string, string> terms = new Dictionary<string, string>();
                JObject entries = language.Value as JObject;
                if (entries != null)
                {
                    foreach (JProperty entry in entries.Properties())
                    {
                        terms[entry.Name] = entry.Value.Type == JTokenType.Null ? null : entry.Value.ToString();
                    }
                }
                m_Languages.Add(language.Name);
                m_Terms[language.Name] = terms;
            }
        }

        public string name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// The text of the term in the language, or in the source's first language when it has not
        /// that language; false when the term is missing there.
        /// </summary>
        public bool TryGetTranslation(string term, string language, out string translation)
        {
            translation = null;
            Dictionary<string, string> terms;
            if (!m_Terms.TryGetValue(language, out terms))
            {
                if (m_Languages.Count == 0)
                {
                    return false;
                }
                terms = m_Terms[m_Languages[0]];
            }
            return terms.TryGetValue(term, out translation);
        }
    }
}
