/*
 * Plays the click, open and close clips through the AudioController singleton, with one public
 * method for each clip.
 */
using UnityEngine;

namespace DorraVex
{
    public class UIAudioController : MonoBehaviour
    {
        
        [SerializeField] private AudioClip uiClickedAudio = default;
        [SerializeField] private AudioClip BtnOpenAudio = default;
        [SerializeField] private AudioClip BtnCloseAudio = default;

        public void PlayButtonClickedAudio()
        {
            UnitySingleton<AudioController>.instance.PlayAudio(uiClickedAudio);
        }
        public void PlayButtonOpenAudio()
        {
            UnitySingleton<AudioController>.instance.PlayAudio(BtnOpenAudio);
        }
        public void PlayButtonCloseAudio()
        {
            UnitySingleton<AudioController>.instance.PlayAudio(BtnCloseAudio);
        }
    }
}
