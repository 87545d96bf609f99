/*
 * Creates an object from a prefab name. It prefixes rootDir unless the name already starts with
 * it, then parents the new object when a parent is given.
 */
using UnityEngine;

namespace DorraVex
{
    public partial class ResourcesLoader
    {
        public static GameObject InstantiateGameObject(Transform parent, string name, string rootDir = null, bool worldPositionStays = true)
        {
            if(string.IsNullOrEmpty(name))
            {
                Debug.LogError("name is null,");
                return null;
            }

            var path = name;
            // rootDir is joined as it is, so it needs its own trailing separator: "Enemies/" plus
            // "Boss" gives "Enemies/Boss".
            if (!string.IsNullOrEmpty(rootDir) && !name.StartsWith(rootDir))
            {
                path = rootDir + name;
            }

            var obj = Instantiate<GameObject>(path);
            if(parent != null)
            {
                // With worldPositionStays true the world pose is kept; with false the local values
                // are kept relative to the new parent.
                obj.transform.SetParent(parent, worldPositionStays);
            }

            return obj;
        }
    }
}
