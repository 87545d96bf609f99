using UnityEngine;

namespace DorraVex
{
    public partial class ResourcesLoader
    {
        /// <summary>
        /// Returns a copy of the asset at a Resources path, e.g. "Prefabs/Gem".
        /// </summary>
        public static T Instantiate<T>(string path) where T : Object
        {
            return Object.Instantiate(Resources.Load<T>(path));
        }
    }
}
