using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Every pet the game has, in the order the upgrade screen shows them; the first is the
    /// default.
    /// </summary>
    public class PetDatabase : UnitySingleton<PetDatabase>
    {
        [SerializeField] private PetDefinition[] _pets;

        public PetDefinition[] GetAllPets()
        {
            return _pets;
        }

        /// <summary>
        /// A null or unknown id gives the default pet.
        /// </summary>
        public PetDefinition GetPetDefinitionById(string id)
        {
            foreach (PetDefinition pet in _pets)
            {
                if (pet.id == id)
                {
                    return pet;
                }
            }
            return _pets[0];
        }
    }
}
