using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Gives each enemy its own depth (z), so overlapping enemies draw in a steady order: bigger
    /// sizes sit further back, and each size has DepthCount slots. A destroyed enemy compares equal
    /// to null, so its slot is free again without being removed.
    /// </summary>
    public class EnemyLayer
    {
        private const int DepthCount = 10;
        private const float DepthStep = 0.1f;

        private readonly Dictionary<int, GameObject[]> _depths = new Dictionary<int, GameObject[]>();

        public bool HasEmptyDepth(int size)
        {
            return EmptyDepth(size) >= 0;
        }

        /// <summary>
        /// With every slot taken the enemy still gets the last depth of its size, unrecorded.
        /// </summary>
        public void InsertEnemy(GameObject enemy, int size)
        {
            int depth = EmptyDepth(size);
            if (depth >= 0)
            {
                _depths[size][depth] = enemy;
            }
            else
            {
                depth = DepthCount - 1;
            }

            Vector3 position = enemy.transform.position;
            // E.g. size 2 in slot 3 sits at z 2.3, behind every size-1 enemy.
            position.z = size + depth * DepthStep;
            enemy.transform.position = position;
        }

        private int EmptyDepth(int size)
        {
            if (!_depths.ContainsKey(size))
            {
                _depths[size] = new GameObject[DepthCount];
            }
            return Array.FindIndex(_depths[size], x => x == null);
        }
    }
}
