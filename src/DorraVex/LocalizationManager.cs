/*
 * Picks one language at Awake by matching the lowercased system language name against each
 * source's languageName, then answers all term lookups from that language only. GetTerm does a
 * linear search by key. GetText narrows the result to text terms and returns an empty string when
 * the key is missing or the term is not text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    public class LocalizationManager : UnitySingleton<LocalizationManager>
    {
        public LanguageSource[] languages;

        private int _defaultLanguageId;

        protected override void Awake()
        {
            base.Awake();

            InitDefaultLanguageId();
        }

        public List<TermData> GetAllTerms()
        {
            return GetDefaultLanguage().termData;
        }

        public TermData GetTerm(string key)
        {
            TermData termData = null;
            LanguageSource source = GetDefaultLanguage();
            if (source != null)
            {
                foreach (TermData data in source.termData)
                {
                    if (data.key == key)
                    {
                        termData = data;
                        break;
                    }
                }
            }

            return termData;
        }

        public string GetText(string key)
        {
            TermData data = GetTerm(key);
            if (data == null)
            {
                return "";
            }

            if (data.termType != TermType.Text)
            {
                return "";
            }

            return data.text;
        }

        private LanguageSource GetDefaultLanguage()
        {
            int defaultLanguageId = GetDefaultLanguageId();
            // An index past the end of the array, as with an empty array, yields null, which
            // GetTerm treats as no match.
            if (defaultLanguageId >= languages.Length)
            {
                return null;
            }

            return languages[defaultLanguageId];
        }

        public int GetDefaultLanguageId()
        {
            return _defaultLanguageId;
        }

        private void InitDefaultLanguageId()
        {
            string curLanguage = Application.systemLanguage.ToString().ToLower();
            for (int i = 0; i < languages.Length; i++)
            {
                // This is a substring match: a languageName of "chinese" matches the system name
                // "chinesesimplified", and names must be lowercase because only the system name is
                // lowercased. The first match wins; with no match the id stays 0.
                if (!string.IsNullOrEmpty(curLanguage) && curLanguage.Contains(languages[i].languageName))
                {
                    _defaultLanguageId = i;
                    break;
                }
            }
        }
    }

}
