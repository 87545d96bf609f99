/*
 * Runs the startup splash sequence, then loads the next scene. Start initialises analytics, logs
 * an entry event and starts a coroutine. That coroutine shows only the logo panel for _duration
 * seconds and then hands off to a second coroutine. The second coroutine leaves the advice panel
 * up for another _duration and then loads scene build index 2, which with the default 1.5 s
 * happens 3 seconds after start.
 */
using UnityEngine;

namespace DorraVex
{
    public class EntranceController : MonoBehaviour
    {
        [SerializeField] private float _duration = 1.5f;

        [SerializeField] private GameObject _logoPanel;
        [SerializeField] private GameObject _advicePanel;
        [SerializeField] private GameObject _4399Panel;

        private void Start()
        {
            Fancy.FancyAnalytics.Init();
            // Sends a custom analytics event with an empty payload; Init must run first.
            Fancy.FancyAnalytics.CustomEvent("jinruyouxi", string.Empty);

            StartCoroutine(StartShowLogo());
        }

        private System.Collections.IEnumerator StartShowLogo()
        {
            // All three panels are set explicitly here, so their state in the scene before this
            // runs does not matter.
            _logoPanel.SetActive(true);
            _advicePanel.SetActive(false);
            _4399Panel.SetActive(false);

            yield return new WaitForSeconds(_duration);

            _logoPanel.SetActive(false);
            // Chains into the next stage instead of continuing in this coroutine; the logo is
            // already hidden at this point.
            StartCoroutine(StartShowAdvicePanel());
        }

        private System.Collections.IEnumerator StartShowAdvicePanel()
        {
            _advicePanel.SetActive(false);
            _4399Panel.SetActive(true);

            _4399Panel.SetActive(false);
            _advicePanel.SetActive(true);

            yield return new WaitForSeconds(_duration);

            // Loads by build index, so it depends on the scene order in the build settings.
            UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        }
    }
}
