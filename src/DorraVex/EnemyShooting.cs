/*
 * Declares an empty MonoBehaviour component class.
 */
using UnityEngine;

namespace DorraVex
{
    public class EnemyShooting : MonoBehaviour
    {

    }
}
