using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Every character the game has; the first is the default.
    /// </summary>
    public class CharacterDatabase : UnitySingleton<CharacterDatabase>
    {
        [SerializeField] private CharacterDefinition[] _characters;

        public CharacterDefinition[] GetAllCharacters()
        {
            return _characters;
        }

        /// <summary>
        /// A null or unknown id gives the default character.
        /// </summary>
        public CharacterDefinition GetCharacterDataForId(string id)
        {
            foreach (CharacterDefinition character in _characters)
            {
                if (character.id == id)
                {
                    return character;
                }
            }
            return _characters[0];
        }
    }
}
