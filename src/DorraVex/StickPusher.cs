/*
 * Pet ability that launches a Stick bar upward from the pet. Awake creates one bar outside the
 * pet's hierarchy and keeps it hidden; StartEffect shows it, sizes it from the pet's stats and
 * sets the ability's duration to the bar's travel time. Travel distance is scaled in Start by the
 * room up to the SafeZone's Top object. The bar is hidden and shown with the pet and destroyed
 * with it.
 */
using UnityEngine;

namespace DorraVex
{
    public class StickPusher : PetAbility
    {
        [SerializeField]
        private GameObject _stickPrefab;

        [SerializeField]
        private float _maxHeight = 6.3f;

        /// <summary>
        /// Scales travel to the screen, e.g. 5.04 units of room over _maxHeight 6.3 gives 0.8.
        /// </summary>
        private float _heightAdapterMultipler;

        private Stick _stick;

        protected override void Awake()
        {
            base.Awake();
            // Instantiated with no parent, so it does not move with the pet and OnDestroy has to
            // remove it.
            GameObject stickGo = Instantiate(_stickPrefab);
            _stick = stickGo.GetComponent<Stick>();
            _stick.gameObject.SetActive(false);
        }

        private void Start()
        {
            // Expects an object named SafeZone with a child Top in the scene; the height is taken
            // from the pet's position.
            float safeZoneHeight = GameObject.Find("SafeZone").transform.Find("Top").position.y - transform.position.y;
            _heightAdapterMultipler = safeZoneHeight / _maxHeight;
        }

        private void OnDisable()
        {
            if (_stick != null)
            {
                _stick.gameObject.SetActive(false);
            }
        }

        private void OnEnable()
        {
            if (_state == State_E.Waiting)
            {
                // No bar is shown while the ability is waiting.
                return;
            }

            if (_stick != null)
            {
                _stick.gameObject.SetActive(true);
            }
        }

        protected override void StartEffect()
        {
            _stick.gameObject.SetActive(true);
            PetInfo petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);
            float width = CalculatePetAbilityValue1(petInfo, _petDef);
            // Base travel from the pet's second ability value, scaled so it fits the room above
            // the pet.
            float distance = CalculatePetAbilityValue2(petInfo, _petDef) * _heightAdapterMultipler;
            // Duration becomes the bar's travel time and is set before the base effect starts.
            duration = _stick.Reset(width, distance, transform.position);
            base.StartEffect();
        }

        protected override void EndEffect()
        {
            base.EndEffect();
            _stick.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            if (_stick != null)
            {
                Destroy(_stick.gameObject);
            }
        }
    }
}
