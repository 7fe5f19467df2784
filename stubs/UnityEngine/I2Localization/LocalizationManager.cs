// Stand-in for I2 Localization's runtime LocalizationManager (I2.Loc): terms by language from Resources/I2Languages.tsv.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        const string PrefKey = "I2 Language"; // where I2 keeps the chosen language between runs
        static List<string> languages;
        static Dictionary<string, string[]> terms;

        // The table: a header "Key, language..." then one row per term; an empty cell falls back to the first language.
        static void Load()
        {
            if (terms != null) return;
            string[] lines = File.ReadAllLines(Path.Combine(UnityStandIn.Engine.ResourcesPath, "I2Languages.tsv"));
            languages = lines[0].Split('\t').Skip(1).ToList();
            terms = new Dictionary<string, string[]>();
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split('\t');
                if (cells[0].Length > 0) terms[cells[0]] = cells.Skip(1).Select(s => s.Replace("\\n", "\n")).ToArray();
            }
        }

        public static void UpdateSources() { terms = null; Load(); }

        public static List<string> GetAllLanguages(bool SkipDisabled = true) { Load(); return new List<string>(languages); }

        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            Load();
            return Language != null && languages.Contains(Language);
        }

        // The kept language, or the first one; setting an unknown language changes nothing.
        public static string CurrentLanguage
        {
            get { string l = PlayerPrefs.GetString(PrefKey, ""); return HasLanguage(l) ? l : languages[0]; }
            set
            {
                if (!HasLanguage(value) || value == CurrentLanguage) return;
                PlayerPrefs.SetString(PrefKey, value);
                PlayerPrefs.Save();
                foreach (Localize l in UnityStandIn.Engine.FindAll<Localize>()) if (l.isActiveAndEnabled) l.OnLocalize();
            }
        }

        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            Load();
            string[] row;
            if (Term == null || !terms.TryGetValue(Term, out row)) return string.Empty;
            int i = languages.IndexOf(overrideLanguage ?? CurrentLanguage);
            string s = i >= 0 && i < row.Length ? row[i] : "";
            return s.Length > 0 || row.Length == 0 ? s : row[0];
        }
    }
}
