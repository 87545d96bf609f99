/*
 * Tracks the unlocked characters, the unlocks the player has not yet seen, the active character
 * and the random-pick switch, all stored under "Characters". Load must run before instance is
 * read. It restores the saved profile, or builds one with the default character unlocked.
 * CheckForCharactersToUnlock compares each database character's unlock stat with its threshold and
 * unlocks those that reach it. NewUnlockCharacterDone clears the unseen mark and saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    [Serializable]
    public class CharacterProfile
    {
        private const string kStorageKey = "Characters";
        private const string defaultCharacterId = "1";

        public static CharacterProfile instance { get; private set; }

        public string activeCharacterId = defaultCharacterId;
        public bool randomEnabled = true;
        [SerializeField] private List<string> unlockedIds = new List<string>();
        [SerializeField] private List<string> newUnlockedIds = new List<string>();

        public bool IsCharacterUnlocked(string id)
        {
            // Linear scan with string equality. An id that was never added, including null, gives
            // false.
            for (int i = 0, iMax = unlockedIds.Count; i < iMax; ++i)
            {
                if (unlockedIds[i].Equals(id))
                    return true;
            }
            
            return false;
        }

        public void MakeCharacterUnlocked(string id)
        {
            // Duplicates are ignored. The default id is unlocked without being marked as new.
            // Changes stay in memory until Save.
            if (IsCharacterUnlocked(id))
                return;

            unlockedIds.Add(id);
            if (!id.Equals(defaultCharacterId))
                newUnlockedIds.Add(id);
        }

        public int GetUnlockedCount()
        {
            return unlockedIds.Count;
        }
        
        //find random unlocked character
        public string GetRandomUnlockedCharacterId()
        {
            // Returns null when nothing is unlocked. Otherwise every unlocked id goes into a
            // ShuffleQueue with weight 1, and one entry is taken from it.
            int count = unlockedIds.Count;

            if (count == 0)
                return null;
            
            ShuffleQueue<string> shuffleQueue = new ShuffleQueue<string>();
            for (int i = 0; i < count; ++i)
            {
                shuffleQueue.Add(unlockedIds[i], 1);
            }
            
            return shuffleQueue.GetNext();
        }

        public List<string> CheckForCharactersToUnlock()
        {
            var result = new List<string>();

            // Only characters that are still locked are tested. The returned list holds just the
            // ids unlocked by this call. Nothing is saved here.
            foreach (var character in UnitySingleton<CharacterDatabase>.instance.GetAllCharacters())
            {
                if (!IsCharacterUnlocked(character.id))
                {
                    bool isUnlocked = UnlockStats.instance.GetCurrentValue(character.unlockStats) >= character.unlockValue;

                    if (isUnlocked)
                    {
                        MakeCharacterUnlocked(character.id);
                        result.Add(character.id);
                    }
                }
            }

            return result;
        }

        public bool IsCharacterNewUnlocked(string id)
        {
            if (newUnlockedIds.Contains(id))
                return true;
            return false;
        }

        public List<string> GetNewUnlockCharacters()
        {
            // Returns the profile's own list, so changes the caller makes alter the profile's
            // state.
            return newUnlockedIds;
        }

        public void NewUnlockCharacterDone(string id)
        {
            newUnlockedIds.Remove(id);

            Save();
        }

        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load()
        {
            instance = StorageUtility.Load<CharacterProfile>(kStorageKey);

            if (instance == null)
            {
                instance = new CharacterProfile();
                // A new profile starts with the default id both active and unlocked, and is saved
                // at once.
                instance.MakeCharacterUnlocked(instance.activeCharacterId);

                instance.Save();
            }
        }

        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }
    }
}
