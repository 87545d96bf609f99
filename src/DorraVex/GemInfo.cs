using System;
using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// One kind of gem: what it is worth and how it looks.
    /// </summary>
    [Serializable]
    public class GemInfo
    {
        public int value;
        public Material material;
    }
}
