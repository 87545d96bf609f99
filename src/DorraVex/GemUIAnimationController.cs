/*
 * Base for UI effects tied to one gem: it finds the shared panel named "GemUIAnimationPanel",
 * creates effect objects under it, places them at the gem's screen point through the main camera
 * and looks up the gem's color; subclasses implement Play.
 */
using UnityEngine;

/// <summary>
/// gem ui animation. like ++ animation
/// </summary>
/// 
namespace DorraVex
{
    public abstract class GemUIAnimationController : MonoBehaviour
    {

        [SerializeField]
        protected Gem _gem;
        /// <summary>
        /// Static, so every subclass instance shares one parent panel; Start looks it up by name
        /// only while it is still unset.
        /// </summary>
        protected static Transform s_parentUI;
        protected Color _color;

        private void Start()
        {
            if (s_parentUI == null)
            {
                s_parentUI = GameObject.Find("GemUIAnimationPanel").transform;
            }
        }

        protected GameObject CreateUIObject(GameObject prefab)
        {
            return Instantiate(prefab, s_parentUI);
        }

        protected void AlignObjectWithGem(Transform targetObject)
        {
            targetObject.position = Camera.main.WorldToScreenPoint(_gem.transform.position);
        }

        protected Color GetGemColor()
        {
            return GemSettings.current.GetColorForValue(_gem.value);
        }

        public abstract void Play();
    }
}
