using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Inherit from this base class to create a singleton that 
    /// survives across scene loads.
    /// e.g. public class MyClass : PersistentSingleton<MyClass> {}
    /// </summary>
    public class PersistentSingleton<T> : UnitySingleton<T> where T : UnitySingleton<T>
    {
        /// <summary>
        /// If you want to override "Awake" in a subclass of this, 
        /// just put "base.Awake();" in your classes "Awake" function 
        /// e.g. 
        /// protected override void Awake() 
        /// {
        ///     base.Awake();
        ///     ...(Your code here)...
        ///  }
        /// This will allow both the parent and subclass to use awake
        /// </summary>

        protected override void Awake()
        {
            base.Awake();

            // Runs after the base Awake, so the singleton is already set up before the object is
            // kept across scene loads.
            DontDestroyOnLoad(gameObject);
        }
    }
}
