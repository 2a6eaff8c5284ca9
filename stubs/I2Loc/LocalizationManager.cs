// Stand-in for I2 Localization's LocalizationManager: the loaded language sources, and the names of
// the global sources, text assets of the game's Resources folder that are loaded when first needed.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>
        /// The language whose texts are shown; a source without it answers in its first language.
        /// </summary>
        const string Language = "English";

        static string[] s_GlobalSources = new string[] { "I2Languages" };
        static readonly List<LanguageSource> s_Sources = new List<LanguageSource>();
        static readonly HashSet<string> s_Missing = new HashSet<string>();

        /// <summary>
        /// Names of the Resources text assets loaded as sources when a term is looked up and no
        /// loaded source has that name. Setting it lets names that were missing be tried again.
        /// </summary>
        public static string[] GlobalSources
        {
            get { return s_GlobalSources; }
            set
            {
                s_GlobalSources = value ?? new string[0];
                s_Missing.Clear();
            }
        }

        /// <summary>
        /// The loaded sources; clearing it makes the global sources load again on the next lookup.
        /// </summary>
        public static List<LanguageSource> Sources
        {
            get { return s_Sources; }
        }

        /// <summary>
        /// The term's text from the first source that has it, or null when none has it.
        /// </summary>
        internal static string GetTranslation(string term)
        {
            if (term == null)
            {
                return null;
            }
            LoadGlobalSources();
            foreach (LanguageSource source in s_Sources)
            {
                string translation;
                if (source != null && source.TryGetTranslation(term, Language, out translation))
                {
                    return translation;
                }
            }
            return null;
        }

        static void LoadGlobalSources()
        {
            foreach (string name in s_GlobalSources)
            {
                if (string.IsNullOrEmpty(name) || s_Missing.Contains(name) || IsLoaded(name))
                {
                    continue;
                }
                TextAsset asset = Resources.Load<TextAsset>(name);
                if (asset == null)
                {
                    s_Missing.Add(name);
                    continue;
                }
                s_Sources.Add(new LanguageSource(name, asset.text));
            }
        }

        static bool IsLoaded(string name)
        {
            foreach (LanguageSource source in s_Sources)
            {
                if (source != null && source.name == name)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
