using System;
using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Unlocks like characters. Each of the two abilities has a start value raised by its delta per
    /// upgrade level up to its max level, a localized label sprite and text, and an analytics event
    /// sent on upgrade.
    /// </summary>
    [Serializable]
    public struct PetDefinition
    {
        public string id;
        public GameObject prefab;
        public string unlockStats;
        public int unlockValue;
        public Sprite lockIcon;
        public Sprite unlockIcon;
        public Sprite selectedIcon;
        public int ability1maxLevel;
        public int ability2maxLevel;
        public float abilityStartValue1;
        public float abilityStartValue2;
        public float abilityDelta1;
        public float abilityDelta2;
        public string abilityLabel1;
        public string abilityLabel2;
        public string abilityText1;
        public string abilityText2;
        public string customEvent1;
        public string customEvent2;
    }
}
