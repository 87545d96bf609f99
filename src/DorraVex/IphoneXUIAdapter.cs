/*
 * On Awake, lowers the top edge of the root panel by 88 units when IsIphoneX returns true.
 */
using UnityEngine;

namespace DorraVex
{
    public class IphoneXUIAdapter : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _rootPanelRectTransform;
        void Awake()
        {
            if (IsIphoneX())
            {
                _rootPanelRectTransform.offsetMax = new Vector2(0, -88);
            }
        }

        private bool IsIphoneX()
        {
            return false;
        }

    }
}
