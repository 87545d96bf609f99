using UnityEngine;
namespace DorraVex {
    /// <summary>
    /// Has no behaviour yet; both methods are empty.
    /// </summary>
    public class ScoreBoard : MonoBehaviour {

        // Use this for initialization
        void Start () {

        }

        // Update is called once per frame
        void Update () {

        }
    }
}
