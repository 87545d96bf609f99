/*
 * Shows one active power-up in the timer column: its icon, an optional localized name sprite and a
 * fill bar. The fill bar mirrors the power-up's progress each frame until the progress reaches
 * zero. linkedPowerUp is assigned by PowerUpTimerController right after instantiation, before
 * Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class PowerUpIcon : MonoBehaviour
    {
        [HideInInspector]
        public PowerUp linkedPowerUp;
        [SerializeField] private Image icon;
        [SerializeField] private Image slider;
        [SerializeField] private Image spriteName;
        // Use this for initialization
        void Start()
        {
            icon.sprite = linkedPowerUp.icon;
            icon.SetNativeSize();

            // With no sprite name the name image is hidden. Otherwise the sprite comes from the
            // localization term of that name.
            if (linkedPowerUp.spriteName != null)
            {
                spriteName.sprite = UnitySingleton<LocalizationManager>.instance.GetTerm(linkedPowerUp.spriteName).sprite;
                spriteName.SetNativeSize();
                spriteName.gameObject.SetActive(true);
            }
            else
            {
                spriteName.gameObject.SetActive(false);
            }
            _isFinished = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (_isFinished)
            {
                return;
            }
            slider.fillAmount = linkedPowerUp.progress;
            // Once progress is 0 or less the bar is frozen and Update returns early. From then on,
            // later progress values are ignored.
            if (linkedPowerUp.progress <= 0)
            {
                _isFinished = true;
            }
        }

        private bool _isFinished = false;
    }
}
