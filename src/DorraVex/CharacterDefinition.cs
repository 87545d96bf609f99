/*
 * Serializable record for one character: its prefabs, bullet prefabs and padding, lock and unlock
 * icons, and the stat name and value tied to unlocking.
 */
using System;
using UnityEngine;

namespace DorraVex
{
    [Serializable]
    public struct CharacterDefinition
    {
        public string id;
        public string name;
        public GameObject prefab;
        public GameObject brotherPrefab;
        public GameObject lightBulletPrefab;
        public GameObject darkBulletPrefab;
        public float bulletPadding;
        public Sprite lockIcon;
        public Sprite unlockIcon;
        public string unlockStats;
        public int unlockValue;
    }
}
