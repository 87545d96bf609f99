/*
 * Scene entry point that loads all saved player data once per run, then hands the
 * inspector-assigned gameplay, session and gem settings to their classes.
 */
using UnityEngine;

namespace DorraVex
{
    public class UserDataLoader : MonoBehaviour
    {
        /// <summary>
        /// Raising this value makes LoadAll treat stored data as old and rewrite or reset it.
        /// </summary>
        [SerializeField]
        private int dataVersion = 1;

        [SerializeField]
        private Gameplay gameplay = null;
        [SerializeField]
        private SessionStats gameSession = null;
        [SerializeField]
        private GemSettings gemSettings = null;

        #region Unity Event Methods
        private void Awake()
        {
            if (UserDataBundle.instance.loaded == false)
                UserDataBundle.instance.LoadAll(dataVersion);

            Gameplay.Choose(gameplay);

            SessionStats.Init(gameSession);

            GemSettings.Choose(gemSettings);
        }
        #endregion
    }
}
