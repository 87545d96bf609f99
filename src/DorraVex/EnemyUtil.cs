/*
 * Size helpers: the display scale of a size and how many size-1 enemies a size-n enemy eventually
 * splits into.
 */
using UnityEngine;

namespace DorraVex
{
    public static class EnemyUtil
    {
        public static void ApplySize(Transform enemy, int size)
        {
            // Size 1 stays at unit scale; larger sizes use 0.75 per size step, so size 2 gives 1.5
            // and size 3 gives 2.25.
            if (size == 1)
            {
                enemy.localScale = Vector3.one;
            }
            else
            {
                float scale = 0.75f;
                enemy.localScale = Vector3.one * size * scale;
            }
        }

        public static int CalcContainedEnemiesForSize(int size)
        {
            // Each split halves into two enemies one size down, so size 1, 2 and 3 contain 1, 2
            // and 4.
            return 1 << (size - 1);
        }
    }
}
