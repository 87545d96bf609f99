/*
 * Init creates a GameObject named "helper" carrying this component, whose Unity callbacks are all
 * empty.
 */
using UnityEngine;

public class TimeScaleHelper : MonoBehaviour {

    public static void Init() {
        GameObject go = new GameObject("helper");
        go.AddComponent<TimeScaleHelper>();
    }
	 
	void Start () {
        
	}
	  

	void Update () {
		
	}

    void OnGUI() {
    }
}
