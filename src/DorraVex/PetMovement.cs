/*
 * Eases an object toward a point given in a target transform's local space and copies the target's
 * rotation each frame, with z fixed at -1.
 */
using UnityEngine;

namespace DorraVex
{
    public class PetMovement : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset;

        public float duration = 0.25f;

        void Start()
        {
            // Clamped to at least 0.1 s so the Lerp factor deltaTime / duration stays bounded.
            duration = Mathf.Max(0.1f, duration);
        }

        void Update()
        {
            if (target == null)
                return;

            Vector3 position = target.TransformPoint(offset);
            // Covers deltaTime / duration of the remaining gap, e.g. 0.016 / 0.25 = 6.4% per
            // frame; a factor above 1 snaps to the target.
            position = Vector3.Lerp(transform.position, position, Time.deltaTime / duration);
            position.z = -1;

            transform.position = position;
            transform.rotation = target.rotation;
        }
    }
}
