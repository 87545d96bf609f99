/*
 * Stores which companions are unlocked and which one is active, as one record under the "Pets"
 * key. Load must run before instance is used. If nothing is stored, Load builds a fresh profile
 * with the default pet already unlocked and writes it straight back. Unlock checks read every
 * definition from PetDatabase and compare its requirement against UnlockStats. New unlocks are
 * added to unlockedPets, but nothing here saves them afterwards, so callers must call Save.
 */
using System.Collections.Generic;

using UnityEngine;

namespace DorraVex
{
    #region User Data Classese

    [System.Serializable]
    public class PetProfile
    {
        #region Static Members.
        public const string kStorageKey = "Pets";

        public static PetProfile instance { get; private set; }

        /// <summary>
        /// An id that is already present is skipped, so repeated calls never create duplicate
        /// entries; a new entry starts with both ability upgrade values at zero.
        /// </summary>
        public void MakePetUnlocked(string id)
        {
            if (IsPetUnlocked(id))
                return;

            PetInfo info = new PetInfo
            {
                id = id,
                abilityUpgradeValue1 = 0,
                abilityUpgradeValue2 = 0,
            };

            unlockedPets.Add(info);
        }

        public bool IsPetUnlocked(string id)
        {
            int len = unlockedPets.Count;
            for (int i = 0; i < len; ++i)
            {
                if (unlockedPets[i].id.Equals(id))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null for a pet that is not unlocked, since only unlocked pets have an entry.
        /// </summary>
        public PetInfo GetPetInfoById(string id)
        {
            foreach (var pet in unlockedPets)
            {
                if (pet.id == id)
                    return pet;
            }

            return null;
        }

        /// <summary>
        /// A pet unlocks when its current stat is at least its unlock value; for example, a value
        /// of 50 against a requirement of 50 qualifies. The returned list holds only the ids
        /// unlocked by this call.
        /// </summary>
        public List<string> CheckForPetsToUnlock()
        {
            List<string> newUnlockedPetIds = new List<string>();

            PetDefinition[] defs = PetDatabase.instance.GetAllPets();
            foreach (PetDefinition def in defs)
            {
                if (IsPetUnlocked(def.id) == false)
                {
                    long currentValue = UnlockStats.instance.GetCurrentValue(def.unlockStats);

                    if (currentValue >= def.unlockValue)
                    {
                        MakePetUnlocked(def.id);

                        newUnlockedPetIds.Add(def.id);
                    }
                }
            }

            return newUnlockedPetIds;
        }

        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load()
        {
            instance = StorageUtility.Load<PetProfile>(kStorageKey);

            if(instance == null)
            {
                instance = new PetProfile();

                // activePetId still holds the default "1" here, so a brand-new profile starts with
                // that pet unlocked.
                instance.MakePetUnlocked(instance.activePetId);

                instance.Save();
            }
        }

        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }
        #endregion

        private static string defaultPetId = "1";

        public string activePetId = defaultPetId;

        [SerializeField]
        private List<PetInfo> unlockedPets = new List<PetInfo>();
    }

    #endregion
}
