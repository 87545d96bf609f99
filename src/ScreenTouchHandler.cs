/*
 * Turns the first finger on the screen into a world position on a fixed plane in front of the
 * camera. A touch is only tracked if it does not begin over a UI element. Once tracked, it keeps
 * updating every frame until all fingers lift, even if it then passes over UI. Callers poll
 * isScreenTouched and GetWorldPosition, and the position keeps its last hit point after release.
 */
using UnityEngine;

public class ScreenTouchHandler : MonoBehaviour {   
    [SerializeField]
    private float distance = 10.0f;
    [SerializeField]
    private Camera unprojectCamera;

    private Plane hitTestPlane;
    /// <summary>
    /// Stays true from an accepted touch until no fingers remain, and is cleared on disable so a
    /// re-enabled handler starts untracked.
    /// </summary>
    private bool _isScreenTouched;
    private Vector3 worldPosition;

    public bool isScreenTouched { 
        get { return _isScreenTouched; } 
    }

    public Vector3 GetWorldPosition()
    {
        return worldPosition;
    }

    private void Start() {
        if (unprojectCamera == null) {
            unprojectCamera = Camera.main; 
        }
         
        BuildHitTestPlane();
    }

    private void OnDisable() {
        _isScreenTouched = false;
    }

    private void Update () {
        if (HasTouchInput()) {
            if (_isScreenTouched) {
                HandleTouch();
            } else {
                if (!IsTouchingUI()) {
                    _isScreenTouched = true;
                    HandleTouch();
                }
            }
        } else {
            _isScreenTouched = false;
        }
	} 

    /// <summary>
    /// Built once in Start, so the plane matches the camera pose at that moment only; for example,
    /// a camera at (0,0,-10) looking along +z with distance 10 gives the plane z = 0.
    /// </summary>
    private void BuildHitTestPlane() {
        Vector3 planeNormal = unprojectCamera.transform.forward; 
        Vector3 pointOnPlane = unprojectCamera.transform.position + unprojectCamera.transform.forward * distance;
        hitTestPlane = new Plane(planeNormal, pointOnPlane);
    }

    private void HandleTouch() {
        Vector3 touchPosition = GetTouchPosition(); 
        Vector3 worldPos;
        
        // A ray that never meets the plane leaves the stored position unchanged.
        if (this.UnprojectPointToWorld(out worldPos, touchPosition)) {
            this.worldPosition = worldPos;
        } 
    }

    private bool HasTouchInput() {
        return UnityEngine.Input.touchCount > 0;
    }

    private bool IsTouchingUI() {
        return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0);
    }

    private Vector3 GetTouchPosition() {
        return UnityEngine.Input.touches[0].position; 
    } 

    private bool UnprojectPointToWorld(out Vector3 worldPosition, Vector3 screenPosition) {
        bool ret;
        Ray ray = unprojectCamera.ScreenPointToRay(screenPosition);
        float distance;

        if (this.hitTestPlane.Raycast(ray, out distance)) {
            worldPosition = ray.origin + (ray.direction * distance);
            ret = true;
        } else {
            worldPosition = Vector3.zero;
            ret = false;
        }

        return ret;
    }
}
