/*
 * Serializable per-pet record holding an id, two ability upgrade levels and two try-max flags.
 */
using UnityEngine;

namespace DorraVex
{
    [System.Serializable]
    public class PetInfo
    {
        public string id;
        public int abilityUpgradeValue1;
        public int abilityUpgradeValue2;
        public int ability1TryMaxEffect;
        public int ability2TryMaxEffect;
    }
}
