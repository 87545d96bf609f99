/*
 * Base for components that keep one static instance per type T. The first Awake claims the
 * instance; any later object of the same type destroys its whole GameObject. OnDestroy clears the
 * instance only when the destroyed object is the current one, so a destroyed duplicate leaves it
 * intact. Subclasses overriding Awake or OnDestroy need to call the base method.
 */
using UnityEngine;

namespace DorraVex
{
    public abstract class UnitySingleton<T> : MonoBehaviour where T : UnitySingleton<T>
    {
        private static T s_instance;

        public static T instance
        {
            get
            {
                return s_instance;
            }
            protected set
            {
                s_instance = value;
            }
        }

        public static bool InstanceExists
        {
            get
            {
                return s_instance != null;
            }
        }


        protected virtual void Awake()
        {
            if (s_instance != null)
            {
                Destroy(gameObject);
                return;
            }

            s_instance = (T)this;
        }

        protected virtual void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }
    }
}
