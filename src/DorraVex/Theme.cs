/*
 * A scene component that supplies enemy, boss and power-up prefabs and skins, and maps an enemy's
 * value to a color along the _enemyColors gradient. The first enabled instance becomes
 * Theme.current, computes the gradient segments and passes its effect prefabs to HitEnemyVFX and
 * EnemyDieVFX. Disabling that instance clears current.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    public class Theme : MonoBehaviour
    {
        [System.Serializable]
        public enum ThemeStyle
        {
            Light,
            Dark

        }

        public static Theme current;

        [SerializeField] private ThemeStyle _themeStyle;

        [SerializeField] Color[] _enemyColors = new Color[] { Color.red, Color.magenta, Color.yellow, Color.blue, Color.green };
        [SerializeField] GameObject _enemyPrefab;
        [SerializeField] List<GameObject> _enemySkins;

        [SerializeField] GameObject _powerUpContainerSkin;

        [SerializeField] private GameObject _bossPrefab;

        [SerializeField] private GameObject _hitEnemyVFXPrefab;
        [SerializeField] private GameObject _enemyDieVFXPrefab;

        private float _enemyColorLerpStep;
        private int _enemyColorPhaseCount;

        public Color[] enemyColors => _enemyColors;
        public GameObject enemyPrefab => _enemyPrefab;
        public List<GameObject> enemySkins => _enemySkins;

        public GameObject powerUpContainerSkin => _powerUpContainerSkin;
        public GameObject bossPrefab => _bossPrefab;

        public bool IsThemeStyleLight()
        {
            return _themeStyle == ThemeStyle.Light;
        }

        /// <summary>
        /// The value is scaled into 0..1 by topColorValue. The top end maps to the first color, and
        /// each of the n-1 segments blends two neighbouring colors, so a value of 0 gives the last
        /// color.
        /// </summary>
        public Color GetEnemyColorForValue(float value)
        {
            float ratio = Mathf.Clamp01(value / Gameplay.current.topColorValue);
            float checkpoint = 1;
            if (ratio > checkpoint)
            {
                return _enemyColors[0];
            }

            for (int i = 0; i < _enemyColorPhaseCount; i++)
            {
                checkpoint -= _enemyColorLerpStep;
                if (ratio >= checkpoint)
                {
                    // With 5 colors there are 4 segments of 0.25. A ratio of 0.6 fails at 0.75 and
                    // passes at 0.5 when i is 1, giving a 0.4 blend from color 2 toward color 1.
                    ratio = (ratio - checkpoint) * _enemyColorPhaseCount;
                    return Color.Lerp(_enemyColors[i + 1], _enemyColors[i], ratio);
                }
            }

            return _enemyColors[_enemyColors.Length - 1];
        }

        void OnEnable()
        {
            // Only the first enabled theme claims current. Another theme enabled while current is
            // set is ignored until the first one is disabled.
            if (current == null)
            {
                current = this;

                // With fewer than two colors the segment count stays 0, so GetEnemyColorForValue
                // skips its blending loop.
                if (_enemyColors.Length < 2)
                {
                    Debug.LogError("Enemy colors < 2!");
                }
                else
                {
                    _enemyColorPhaseCount = _enemyColors.Length - 1;
                    _enemyColorLerpStep = 1 / (float)_enemyColorPhaseCount;
                }

                HitEnemyVFX.Reset(_hitEnemyVFXPrefab);
                EnemyDieVFX.Reset(_enemyDieVFXPrefab);
            }
        }

        void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
