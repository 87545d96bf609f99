using System.Collections.Generic;
using UnityEngine;

namespace Fancy
{
    /// <summary>
    /// Reuses copies of one prefab. GetPooledObject hands out an inactive copy, made when none is
    /// free, and the caller activates it; ReturnObjectToPool deactivates it again.
    /// </summary>
    public class SimpleGameObjectPool
    {
        private readonly GameObject _prefab;
        private readonly List<GameObject> _objects = new List<GameObject>();
        private readonly Stack<GameObject> _freeObjects = new Stack<GameObject>();

        public SimpleGameObjectPool(GameObject prefab, int initialCount)
        {
            _prefab = prefab;
            for (int i = 0; i < initialCount; i++)
            {
                ReturnObjectToPool(GetPooledObject());
            }
        }

        public GameObject GetPooledObject()
        {
            if (_freeObjects.Count > 0)
            {
                return _freeObjects.Pop();
            }

            GameObject obj = Object.Instantiate(_prefab);
            obj.SetActive(false);
            _objects.Add(obj);
            return obj;
        }

        /// <summary>
        /// Returning an object already in the pool changes nothing.
        /// </summary>
        public void ReturnObjectToPool(GameObject obj)
        {
            obj.SetActive(false);
            if (!_freeObjects.Contains(obj))
            {
                _freeObjects.Push(obj);
            }
        }

        public void ResetAllObjectsToPool()
        {
            foreach (GameObject obj in _objects)
            {
                ReturnObjectToPool(obj);
            }
        }

        /// <summary>
        /// Destroys every copy, handed out or free.
        /// </summary>
        public void Clear()
        {
            foreach (GameObject obj in _objects)
            {
                Object.Destroy(obj);
            }
            _objects.Clear();
            _freeObjects.Clear();
        }
    }
}
