/*
 * Scales this object in step with parent's x scale, treating a parent x scale of 0.75 as the base.
 * The multiplier is the parent x scale divided by 0.75 and rounded to two decimals. Each enabled
 * axis becomes its initial scale times that multiplier, and the scale is rewritten only when the
 * multiplier changes.
 */
using System;
using UnityEngine;

namespace DorraVex
{
    public class SyncLocalScale : MonoBehaviour
    {
        public Transform parent;

        [SerializeField] private bool _syncX = true;
        [SerializeField] private bool _syncY = true;
        [SerializeField] private bool _syncZ = true;
        private float _lastMultipler;
        private Vector3 _initLocalScale;
        private Vector3 _currentLocalScale;


        private void Start()
        {
            if (parent == null)
            {
                // Without a parent there is nothing to follow, so the component removes itself.
                Destroy(this);
                return;
            }

            _initLocalScale     = transform.localScale;
            _currentLocalScale = transform.localScale;
        }

        private void Update()
        {
            DoSyncLocalScale();
        }

        private void DoSyncLocalScale()
        {
            // Example: a parent x scale of 0.9 gives 1.2, so an initial scale of 1 becomes 1.2 on
            // each synced axis.
            var multipler = (float)Math.Round(parent.localScale.x / 0.75f, 2);

            // _lastMultipler starts at 0, so a parent x scale of 0 applies nothing until it
            // changes.
            if (_lastMultipler == multipler) return;
            _lastMultipler = multipler;

            // Unsynced axes keep the initial scale read in Start.
            if (_syncX) _currentLocalScale.x = _initLocalScale.x * multipler;
            if (_syncY) _currentLocalScale.y = _initLocalScale.y * multipler;
            if (_syncZ) _currentLocalScale.z = _initLocalScale.z * multipler;

            transform.localScale = _currentLocalScale;
        }
    }
}
