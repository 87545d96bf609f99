/*
 * Shows _obj only when the localization manager's default language id equals defaultLanguageId and
 * hides it otherwise, then removes this component so the check runs once per object.
 */
using UnityEngine;

namespace DorraVex
{
    public class ActiveGameObjectByLanguage : MonoBehaviour
    {
        [SerializeField] private GameObject _obj;
        [SerializeField] private int defaultLanguageId;

        private void Awake()
        {
            if (_obj != null)
            {
                if (LocalizationManager.instance.GetDefaultLanguageId() == defaultLanguageId)
                {
                    _obj.SetActive(true);
                }
                else
                {
                    _obj.SetActive(false);
                }
            }

            Destroy(this);
        }
    }
}
