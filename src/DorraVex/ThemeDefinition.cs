/*
 * Serializable record for one theme: its prefab, lock and unlock icons, and the stat name and
 * value tied to unlocking.
 */
using System;
using UnityEngine;

namespace DorraVex
{
    [Serializable]
    public struct ThemeDefinition
    {
        public string id;
        public string name;
        public GameObject prefab;
        public Sprite lockIcon;
        public Sprite unlockIcon;
        public string unlockStats;
        public int unlockValue;
    }
}
