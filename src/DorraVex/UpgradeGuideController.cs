/*
 * Shows a guide arrow over each upgrade group on every frame in which the player can afford
 * something in that group. Arrow 0 covers fire rate and fire power, arrow 1 the two pet abilities,
 * and arrow 2 gems and offline income. Hide suppresses an arrow until the component is next
 * disabled, which clears all suppression.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex {
    public class UpgradeGuideController : MonoBehaviour
    {
        [SerializeField] private Image[] _arrows;
        private bool[] _needActive;
        private bool[] _forceDisable;

        // Start is called before the first frame update
        void Start()
        {
            // Both arrays match _arrows in length. Hide called before Start would find them null.
            _needActive = new bool[_arrows.Length];
            _forceDisable = new bool[_arrows.Length];
            for (int i = 0; i < _needActive.Length; ++i)
            {
                _needActive[i] = false;
                _forceDisable[i] = false;
            }
        }

        private void OnDisable()
        {
            // Guards against being disabled before Start has allocated the arrays.
            if (_needActive == null)
                return;

            for (int i = 0; i < _needActive.Length; ++i)
            {
                _forceDisable[i] = false;
            }
        }

        public void Hide(int id)
        {
            _forceDisable[id] = true;
        }

        // Update is called once per frame
        void Update()
        {
            long balance = PlayData.instance.gemBalance;
            long fireRatePrice = PriceUtil.CalculateFireRatePrice();
            long firePowerPrice = PriceUtil.CalculateFirePowerPrice();
            long gemPrice = PriceUtil.CalculateGemPrice();
            long offlineIncomePrice = PriceUtil.CalculateOfflineIncomePrice();
            long petPrice1 = PriceUtil.CalculatePetPrice1(PetProfile.instance.activePetId);
            long petPrice2 = PriceUtil.CalculatePetPrice2(PetProfile.instance.activePetId);
            // Indexes 0 to 2 are written, so _arrows needs at least three entries. Prices are
            // recomputed every frame rather than cached.
            _needActive[0] = ((balance >= fireRatePrice && (WeaponProfile.instance.fireRateLevel < Gameplay.current.maxFireRateLevel)) || balance >= firePowerPrice);
            _needActive[1] = balance >= petPrice1 || balance >= petPrice2;
            _needActive[2] = balance >= gemPrice || balance >= offlineIncomePrice;

            for (int i = 0; i < _needActive.Length; ++i)
            {
                // A suppressed arrow stays hidden even while its group is affordable.
                if (_forceDisable[i])
                    _arrows[i].gameObject.SetActive(false);
                else
                    _arrows[i].gameObject.SetActive(_needActive[i]);
            }
        }
    }
}
