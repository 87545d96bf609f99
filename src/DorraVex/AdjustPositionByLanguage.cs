/*
 * Moves this RectTransform to anchorPosition only when the default language id matches
 * defaultLanguageId, leaves it in place otherwise, then removes the component so it applies once.
 */
using UnityEngine;

namespace DorraVex
{
    public class AdjustPositionByLanguage : MonoBehaviour
    {
        [SerializeField] private Vector3 anchorPosition = Vector3.zero;
        [SerializeField] private int defaultLanguageId;

        private void Awake()
        {
            if (LocalizationManager.instance.GetDefaultLanguageId() == defaultLanguageId)
            {
                GetComponent<RectTransform>().anchoredPosition = anchorPosition;
            }

            Destroy(this);
        }
    }
}
