/*
 * Instantiates a skin prefab under the enemy and tints the skin's materials by the enemy's current
 * value. Init must run before Start, because Start's first OnValueChanged reads the renderers that
 * Init collects; EnemyManager calls Init right after Instantiate. After that, each onValueChanged
 * of the sibling EnemyValue recolours the skin with Theme's colour for that value.
 */
using UnityEngine;

namespace DorraVex
{
    public class EnemySkin : MonoBehaviour
    {
        private Renderer[] _skinRenderers;

        public GameObject skinPrefab;

        void Start()
        {
            EnemyValue info = GetComponent<EnemyValue>();
            OnValueChanged(info.originalValue);
            info.onValueChanged += OnValueChanged;
        }

        private void OnDestroy()
        {
            EnemyValue info = GetComponent<EnemyValue>();
            info.onValueChanged -= OnValueChanged;
        }

        /// <summary>
        /// With worldPositionStays false, the skin is also moved to local zero so it sits centred
        /// on the enemy; EnemyManager passes false.
        /// </summary>
        public void Init(GameObject skin, bool worldPositionStays = true)
        {
            skinPrefab = skin;

            GameObject skinObject = Instantiate(skinPrefab);
            skinObject.transform.SetParent(transform, worldPositionStays);
            if (!worldPositionStays)
            {
                skinObject.transform.localPosition = Vector3.zero;
            }

            _skinRenderers = skinObject.GetComponentsInChildren<Renderer>();
        }

        void OnValueChanged(long value)
        {
            Color color = GetColor(value);
            SetSkinColor(color);
        }

        void SetSkinColor(Color color)
        {
            foreach (var childRenderer in _skinRenderers)
            {
                // Reading materials gives this renderer its own material instances, so tinting one
                // enemy leaves other enemies using the same prefab unchanged.
                var childMaterials = childRenderer.materials;
                foreach (var childMaterial in childMaterials)
                {
                    // Materials without a _Color property are left as they are.
                    if (childMaterial.HasProperty("_Color"))
                    {
                        childMaterial.color = color;
                    }
                }
            }
        }

        static Color GetColor(float value)
        {
            return Theme.current.GetEnemyColorForValue(value);
        }
    }
}
