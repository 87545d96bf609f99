/*
 * Serializable outcome of a level; Unknown is first, so it is the default value.
 */
using System;

namespace DorraVex
{
    [Serializable]
    public enum LevelResult
    {
        Unknown,
        Won,
        Lost
    }
}
