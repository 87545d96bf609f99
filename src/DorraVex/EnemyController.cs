using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Entry point to one enemy's parts for the code that meets it; size counts in halvings, and
    /// only normal enemies count toward level progress.
    /// </summary>
    public class EnemyController : MonoBehaviour
    {
        public bool isNormal = true;

        public EnemyValue value { get; private set; }
        public EnemyMovement movement { get; private set; }
        public EnemySkin skin { get; private set; }
        public int size { get; private set; }

        protected void Awake()
        {
            value = GetComponent<EnemyValue>();
            movement = GetComponent<EnemyMovement>();
            skin = GetComponent<EnemySkin>();
        }

        public void ApplySize(int size)
        {
            this.size = size;
            EnemyUtil.ApplySize(transform, size);
        }
    }
}
