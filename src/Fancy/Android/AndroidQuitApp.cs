/*
 * Component that creates the default back-key quit handler in Start, passing itself so the handler
 * can run coroutines, and polls that handler every frame in Update.
 */
using UnityEngine;

namespace Fancy.Android
{
    public class AndroidQuitApp : MonoBehaviour
    {
        private Fancy.Android.ThirdParty.IQuitApp _implementation;

        void Start()
        {
            _implementation = new Fancy.Android.ThirdParty.QuitAppDefault(this);
        }

        void Update()
        {
            _implementation.HandleMonoUpdate();
        }
    }
}
