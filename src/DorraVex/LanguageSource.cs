/*
 * Inspector data for one language: a name matched against the system language, a code, an app name
 * and its terms.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    public class LanguageSource : MonoBehaviour
    {
        public string languageName;

        public string languageCode;

        public string appName;

        public List<TermData> termData = new List<TermData>();
    }
}
