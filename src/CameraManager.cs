/*
 * Trails a target at the offset measured in Start, easing this object each late frame and pinning
 * the main camera's height to its starting value.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

    public Transform target;

    Vector3 offset;
    public float smoothing = 5;

    float fixedYValue;

    void Start() {
        offset = transform.position - target.position;

        fixedYValue = Camera.main.transform.position.y;
    }

    void LateUpdate(){
        Camera.main.transform.position = target.position + offset;

        // The easing fraction is smoothing times deltaTime, so at 5 and 0.02 s each frame closes
        // 10% of the gap.
        transform.position = Vector3.Lerp(transform.position, Camera.main.transform.position, smoothing * Time.deltaTime);

        Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, fixedYValue, Camera.main.transform.position.z);
    }
}
