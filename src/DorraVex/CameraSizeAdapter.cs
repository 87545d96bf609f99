/*
 * At Start, sets the orthographic size so the visible width always matches what orthSizeFor16_9
 * shows on a 9:16 portrait screen.
 */
using UnityEngine;

namespace DorraVex
{
    [RequireComponent(typeof(Camera))]
    public class CameraSizeAdapter : MonoBehaviour
    {
        [Tooltip("Correct Size in 16:9 screen")]
        [SerializeField] float orthSizeFor16_9 = 8;

        void Start()
        {
            AdjustCameraSize();
        }

        void AdjustCameraSize()
        {
            // With 8, a 1080x1920 screen keeps 8 and a 1080x2400 screen gets 10, so the visible
            // width stays at 9 units.
            GetComponent<Camera>().orthographicSize = orthSizeFor16_9 / 16 * 9 / Screen.width * Screen.height;
        }
    }
}
