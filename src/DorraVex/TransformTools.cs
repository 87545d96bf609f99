/*
 * Finds a direct child of root whose name exactly matches name. Returns the first match in child
 * order. Deeper descendants are not searched, and a miss logs an error and returns null.
 */
using UnityEngine;

namespace DorraVex
{
    public static class TransformTools
    {
        public static Transform FindTransformByName(Transform root, string name)
        {
            for (var i = 0; i < root.childCount; i++)
            {
                var child = root.GetChild(i);
                if (child.name.Equals(name))
                {
                    return child;
                }
            }

            Debug.LogError("Failed to find transform name: " + name);
            return null;
        }
    }
}
