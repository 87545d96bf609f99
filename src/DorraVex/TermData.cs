/*
 * One localized entry: a key plus whichever text, sprite or font its term type selects.
 */
using System;
using UnityEngine;

namespace DorraVex
{
    [Serializable]
    public class TermData
    {
        public string key;
        public TermType termType;

        [Multiline]
        public string text;

        public Sprite sprite;

        public Font font;
    }
}
