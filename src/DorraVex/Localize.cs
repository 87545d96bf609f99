/*
 * One-shot localizer: at Awake it looks up its key in the chosen language, applies the term by
 * type to a Text or Image on the same object, then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class Localize : MonoBehaviour
    {
        public string key;

        private void Awake()
        {
            TermData data = UnitySingleton<LocalizationManager>.instance.GetTerm(key);
            if (data != null)
            {
                ChangeTermData(data);
            }

            // The component is removed even when no term is found, so the lookup happens once per
            // object and never on re-enable.
            Destroy(this);
        }

        private void ChangeTermData(TermData data)
        {
            switch (data.termType)
            {
                case TermType.Text:
                    ChangeText(data);
                    break;

                case TermType.Font:
                    ChangeFont(data);
                    break;

                case TermType.Sprite:
                    ChangeSprite(data);
                    break;
            }
        }

        private void ChangeText(TermData data)
        {
            Text text = GetComponent<Text>();

            // Terms whose target component is absent are skipped without error.
            if (text == null)
            {
                return;
            }

            text.text = data.text;
        }

        private void ChangeSprite(TermData data)
        {
            Image image = GetComponent<Image>();
            if (image == null)
            {
                return;
            }

            image.sprite = data.sprite;
            // The Image takes the new sprite's native size, replacing any size it had before.
            image.SetNativeSize();
        }

        private void ChangeFont(TermData data)
        {
            Text text = GetComponent<Text>();
            if (text == null)
            {
                return;
            }

            text.font = data.font;
        }
    }

}
