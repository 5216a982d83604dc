// Replacement for Lean Localization: the component on the LeanLocalization prefab holds the
// phrases of the current language, looked up by name.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanTranslation
    {
        public string Text;
    }

    public class LeanLocalization : MonoBehaviour
    {
        public Dictionary<string, string> Phrases = new Dictionary<string, string>();

        static readonly List<LeanLocalization> sInstances = new List<LeanLocalization>();

        void OnEnable() { sInstances.Add(this); }
        void OnDisable() { sInstances.Remove(this); }

        public static LeanTranslation GetTranslation(string name)
        {
            foreach (var localization in sInstances)
                if (localization.Phrases.TryGetValue(name, out var text)) return new LeanTranslation { Text = text };
            return null;
        }

        public static string GetTranslationText(string name, string fallback = null) => GetTranslation(name)?.Text ?? fallback;
    }
}
