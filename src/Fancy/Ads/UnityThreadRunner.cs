/*
 * Moves work onto Unity's main thread: any thread can queue an action, and one persistent runner
 * component empties the queue in its Update and runs each action there, logging exceptions instead
 * of rethrowing them. Init finds or creates the runner and keeps it across scene loads; Instance
 * calls Init when needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fancy.Ads
{
    public sealed class UnityThreadRunner : MonoBehaviour
    {
        private static UnityThreadRunner s_instance = null;

        public static UnityThreadRunner Instance
        {
            get
            {
                if (s_instance == null)
                {
                    Init();
                }
                return s_instance;
            }
        }

        public static void Init()
        {
            // Outside play mode no runner is created, and Instance stays null.
            if (s_instance == null && Application.isPlaying)
            {
                s_instance = FindObjectOfType<UnityThreadRunner>();
                if (s_instance == null)
                {
                    var go = new GameObject("FancyAdsUnityThreadRunner");
                    s_instance = go.AddComponent<UnityThreadRunner>();
                    DontDestroyOnLoad(go);
                }
            }
        }

        private List<Action> _actionsInQueue = new List<Action>();
        private List<Action> _toRun = new List<Action>();

        public static void RunOnUnityThread(Action action)
        {
            lock (Instance._actionsInQueue)
            {
                Instance._actionsInQueue.Add(action);
            }
        }

        private void Awake()
        {
            // A second runner, such as one placed in a scene, destroys itself so that only one
            // runner empties the queue.
            if (s_instance != null && s_instance != this)
            {
                Destroy(gameObject);
                return;
            }

            s_instance = this;
        }

        private void Update()
        {
            lock (_actionsInQueue)
            {
                if (_actionsInQueue.Count > 0)
                {
                    // Moves the queued actions into _toRun under the lock and runs them after
                    // releasing it, so other threads are not blocked while they run; anything
                    // queued meanwhile waits for the next frame.
                    _toRun.AddRange(_actionsInQueue);
                    _actionsInQueue.Clear();
                }
            }

            var count = _toRun.Count;
            for (int i = 0; i < count; ++i)
            {
                try
                {
                    _toRun[i]();
                }
                catch (Exception e)
                {
                    Debug.LogError("Queued Exception: " + e);
                }
            }
            _toRun.Clear();
        }
    }
}
