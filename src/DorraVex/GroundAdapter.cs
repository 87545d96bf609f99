/*
 * At Start, moves the object down to the world y of the screen's bottom edge. It also multiplies
 * its local z scale by a factor computed from that y.
 */
using UnityEngine;

namespace DorraVex
{
    public class GroundAdapter : MonoBehaviour
    {
        void Start()
        {
            Vector3 leftBottomCorner = new Vector3(0, 0, 1);
            Vector3 rightTopCorner = new Vector3(0, 0.3499997f, 1);
            leftBottomCorner = Camera.main.ScreenToWorldPoint(leftBottomCorner);

            // rightTopCorner is never converted to world space, so the factor is the raw 0.3499997
            // minus the world bottom y, divided by 2.297908.
            float heightScale = (rightTopCorner.y - leftBottomCorner.y) / 2.297908f;

            Vector3 scale = transform.localScale;
            scale.z *= heightScale;
            transform.localScale = scale;

            Vector3 position = transform.position;
            // The x and z saved above are written back afterwards, so the net effect is that only
            // the world y changes.
            transform.localPosition = Vector3.zero;
            position.y = leftBottomCorner.y;
            transform.position = position;
        }
    }
}
