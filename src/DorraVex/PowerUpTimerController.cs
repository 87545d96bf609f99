/*
 * Keeps a vertical column of timer icons in step with the active power-up list. Each frame it
 * first destroys icons whose power-up type is no longer active, then compacts the list and tweens
 * the remaining icons to their slots, then adds icons for newly active types. Gem power-ups get no
 * icon, and each type has at most one icon.
 */
using System.Collections.Generic;
using Fancy;
using UnityEngine;

namespace DorraVex
{
    [System.Serializable]
    public class PowerUpTimerController : MonoBehaviour
    {
        [SerializeField] private PowerUpList _activePowerUpList;

        [SerializeField] private GameObject _powerUpTimerPrefab;
        [SerializeField] private Vector3 _startPos = new Vector3(440, 872, 0);
        [SerializeField] private float _iconHeight = 160;

        /// <summary>
        /// Pairs a power-up type with its icon object. A null timer marks an entry already
        /// destroyed and waiting for removal.
        /// </summary>
        private class PowerUpTimer
        {
            public PowerUpTimer(PowerUp.PowerUpType type, GameObject timer)
            {
                this.type = type;
                this.timer = timer;
            }

            public PowerUp.PowerUpType type;
            public GameObject timer;
        }

        private List<PowerUpTimer> _currentTimerList = new List<PowerUpTimer>();
        /// <summary>
        /// Running slide tweens. They are destroyed before new targets are set, so two tweens never
        /// drive the same icon.
        /// </summary>
        private List<GoTween> _currentTweenList = new List<GoTween>();

        // Update is called once per frame
        void Update()
        {
            CheckAndRemoveTimer();
            MoveUpToAdjustTimer();
            CheckAndAddTimer();
        }

        void CheckAndAddTimer()
        {
            foreach (PowerUp p in _activePowerUpList.Items)
            {
                PowerUp.PowerUpType type;
                if (p == null)
                {
                    continue;
                }

                type = p.GetPowerUpType();
                if (type == PowerUp.PowerUpType.Gems)
                {
                    continue;
                }
                if (_currentTimerList.Exists(x => x.type == type))
                {
                    continue;
                }

                GameObject t = Instantiate(_powerUpTimerPrefab);
                t.GetComponent<PowerUpIcon>().linkedPowerUp = p;
                t.transform.SetParent(transform, false);
                AlignTimer(t);
                _currentTimerList.Add(new PowerUpTimer(type, t));

                // New icons pop in from scale 0 to 1 over 0.2 s.
                t.transform.localScale = Vector3.zero;
                Go.to(t.transform, 0.2f, new GoTweenConfig()
                    .scale(Vector3.one)
                    .setEaseType(GoEaseType.BackInOut));
            }
        }

        /// <summary>
        /// Destroys the icon but only nulls the field. The list itself is not changed during the
        /// foreach, and MoveUpToAdjustTimer removes the nulled entries.
        /// </summary>
        void CheckAndRemoveTimer()
        {
            foreach (PowerUpTimer timer in _currentTimerList)
            {
                if (_activePowerUpList.Items.Exists(x => (x.GetPowerUpType() == timer.type)) == false)
                {
                    Destroy(timer.timer);
                    timer.timer = null;
                    continue;
                }
            }
        }

        /// <summary>
        /// Places a new icon one slot below the existing ones. With a start y of 872 and a height
        /// of 160, the first icon goes to 872 and the second to 712, because Count is read before
        /// the new entry is added.
        /// </summary>
        void AlignTimer(GameObject timer)
        {
            RectTransform trans = timer.GetComponent<RectTransform>();
            Vector3 pos = trans.anchoredPosition;
            pos.y = _startPos.y - (_iconHeight * _currentTimerList.Count);
            trans.anchoredPosition = pos;
        }

        /// <summary>
        /// Runs only when something was removed. The tweens start from _startPos, so they also set
        /// x to _startPos.x.
        /// </summary>
        void MoveUpToAdjustTimer()
        {
            if (_currentTimerList.Exists(x => x.timer == null) == false)
            {
                return;
            }

            _currentTimerList.RemoveAll(x => x.timer == null);

            foreach (GoTween t in _currentTweenList)
            {
                t.destroy();
            }
            _currentTweenList.Clear();

            for (int i = 0; i < _currentTimerList.Count; i++)
            {
                RectTransform trans = _currentTimerList[i].timer.GetComponent<RectTransform>();
                Vector3 posiotn = trans.anchoredPosition;
                Vector3 dPos = _startPos;
                dPos.y -= i * _iconHeight;
                // An icon already within 10 units of its slot is left alone. This avoids starting
                // a tween for a distance too small to see.
                if (Mathf.Abs(dPos.y - posiotn.y) < 10) {
                    continue;
                }
                _currentTweenList.Add(Go.to(trans, 0.3f, new GoTweenConfig()
                    .anchoredPosition(dPos)));
            }
        }
    }
}
