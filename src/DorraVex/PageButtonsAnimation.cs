/*
 * Highlights the selected button in a row of page buttons. _btns, _icons, _normalBgSprites and
 * _selectedBgSprites are parallel arrays indexed by button position. OnClick swaps the selected
 * button to its selected background and dims every other icon to _transparency. Reset, which also
 * runs on enable, restores all normal backgrounds and fully opaque icons.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DorraVex {
    public class PageButtonsAnimation : MonoBehaviour {
        [SerializeField] private Button[] _btns;
        [SerializeField] private Image[] _icons;
        [SerializeField] private Sprite[] _normalBgSprites;
        [SerializeField] private Sprite[] _selectedBgSprites;
        [SerializeField] private float _transparency = 0.6f;
        private int _selectedIndex;

        private void OnEnable () {
            Reset ();
        }

        /// <summary>
        /// Does not change _selectedIndex. It only restores the visuals, so the next OnClick
        /// decides the highlight again.
        /// </summary>
        public void Reset () {
            for (int i = 0; i < _btns.Length; i++) {
                _btns[i].image.sprite = _normalBgSprites[i];
                Color color = _icons[i].color;
                color.a = 1.0f;
                _icons[i].color = color;
            }
        }

        public void OnClick (int index) {
            _selectedIndex = index;
            SetIconTransparency ();
            SetBackground ();
        }

        /// <summary>
        /// The selected icon stays at full alpha and the others drop to _transparency, which is 0.6
        /// by default.
        /// </summary>
        private void SetIconTransparency () {
            for (int i = 0; i < _icons.Length; i++) {
                Color color = _icons[i].color;
                color.a = _transparency;
                if (_selectedIndex == i) {
                    color.a = 1.0f;
                }
                _icons[i].color = color;
            }
        }
        private void SetBackground () {
            for (int i = 0; i < _btns.Length; i++) {
                _btns[i].image.sprite = _normalBgSprites[i];
                if (_selectedIndex == i) {
                    _btns[i].image.sprite = _selectedBgSprites[i];
                }
            }
        }
    }
}
