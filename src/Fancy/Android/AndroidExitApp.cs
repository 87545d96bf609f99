/*
 * MonoBehaviour that builds an exit handler in Start and passes it every Update frame.
 */
using Fancy.Android.ThirdParty;
using UnityEngine;

namespace Fancy.Android
{
    public class AndroidExitApp : MonoBehaviour
    {
        IAndroidExit Implementation;

        private void Start()
        {
            Implementation = new AndroidExitVivo(this);
        }

        private void Update()
        {
            Implementation.HandleUpdate();
        }
    }
}
