using Fancy;
using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Look-alike of a collected gem that flies to the level gem bar's icon and adds the gem's
    /// value there, then goes back to its pool. Init must run before GetGemDummy.
    /// </summary>
    public class GemDummy : MonoBehaviour
    {
        private static SimpleGameObjectPool s_pool;

        [SerializeField] private MeshRenderer _meshRenderer;
        [SerializeField] private float _duration = 0.5f;

        public static void Init(GameObject gemDummyPrefab)
        {
            s_pool = new SimpleGameObjectPool(gemDummyPrefab, 0);
        }

        public static GameObject GetGemDummy()
        {
            return s_pool.GetPooledObject();
        }

        public void Restart(GemInfo gemInfo, Transform gem)
        {
            transform.position = gem.position;
            transform.rotation = gem.rotation;
            _meshRenderer.material = gem.GetComponent<Gem>().GetGemMaterial();

            // The icon sits on a screen-space canvas, so its position is in screen pixels.
            Vector3 target = Camera.main.ScreenToWorldPoint(LevelGemBar.instance.GetGemIcon().transform.position);
            target.z = gem.position.z;
            Go.to(transform, _duration, new GoTweenConfig()
                .position(target)
                .setEaseType(GoEaseType.CubicIn)
                .onComplete(delegate (AbstractGoTween tween)
                {
                    LevelGemBar.instance.CollectGem(gemInfo.value);
                    s_pool.ReturnObjectToPool(gameObject);
                }));
        }
    }
}
