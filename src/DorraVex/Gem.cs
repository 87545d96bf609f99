/*
 * Pooled gem dropped for the player to collect. Reset applies the gem's material, launches it
 * through DroppableBehaviour and restarts its LifeControl, whose end returns it to the pool.
 * Collection plays the UI animations, activates a GemDummy set up with this gem's info and
 * transform, returns the gem to the pool and plays the collect sound through AudioController.
 * Static Init must run before GetGem.
 */
using UnityEngine;

using Fancy;

namespace DorraVex
{
    public class Gem : MonoBehaviour
    { 
        public int value
        {
            // Reads the GemInfo given to the last Reset, so it is only meaningful after Reset.
            get { return _gemInfo.value; }
        }

        [SerializeField]
        private MeshRenderer meshRenderer;

        [SerializeField]
        private GemUIAnimationController[] uiControllers;

        [SerializeField]
        private AudioClip _collectedAudioClip;

        [SerializeField]
        private float _volume = 0.8f;

        private GemInfo _gemInfo;
        private LifeControl _lifeControl;
        private DroppableBehaviour _droppableBehaviour;

        private static SimpleGameObjectPool s_gemPool;

        public void Reset(Vector3 position, GemInfo gemInfo)
        {
            _gemInfo = gemInfo;
            meshRenderer.material = gemInfo.material;

            if (_droppableBehaviour == null)
            {
                _droppableBehaviour = GetComponent<DroppableBehaviour>();
            }
            _droppableBehaviour.Reset(position);
            _lifeControl.Reset();
        }

        public Material GetGemMaterial()
        {
            return meshRenderer.material;
        }

        public void DoCollectedByPlayer()
        {
            for (int i = 0; i < uiControllers.Length; i++)
            {
                uiControllers[i].Play();
            }

            PlayGemDummy();

            CleanUp();

            UnitySingleton<AudioController>.instance.PlayAudio(_collectedAudioClip, _volume);
        }

        public void CleanUp()
        {
            ReturnGem(gameObject);
        }

        private void PlayGemDummy()
        {
            var gemDummyGO = GemDummy.GetGemDummy();
            // The dummy is set up before it is activated.
            gemDummyGO.GetComponent<GemDummy>().Restart(_gemInfo, transform);
            gemDummyGO.SetActive(true);
        }

        private void OnLifeEnded(LifeControl lifeControl) {
            CleanUp();
        }

        private void Awake() {
            _lifeControl = GetComponent<LifeControl>();
            if (_lifeControl) {
                _lifeControl.SetOnLifeEndHandler(OnLifeEnded);
                // Life and blink times are read from Gameplay.current once, when the instance
                // wakes, not on each Reset.
                _lifeControl.life = Gameplay.current.gemSurvivalTime;
                _lifeControl.blinkingTime = Gameplay.current.gemFlashTime;
            }
        }

        public static void Init(GameObject gemPrefab)
        {
            s_gemPool = new SimpleGameObjectPool(gemPrefab, 0);
        }

        public static void Reset()
        {
            if (s_gemPool != null)
            {
                // Unlike the instance Reset, this static overload sends every gem back to the pool
                // at once.
                s_gemPool.ResetAllObjectsToPool();
            }
        }

        public static GameObject GetGem()
        {
            return s_gemPool.GetPooledObject();
        }

        public static void ReturnGem(GameObject gem)
        {
            s_gemPool.ReturnObjectToPool(gem);
        }
    }
}
