using UnityEngine;

public class OrthographicCamera : MonoBehaviour
{

    public Vector2 screenResolution;

    /// <summary>
    /// Keeps the designed world height for the current aspect ratio, e.g. designed 1920x1080 (ratio
    /// 1.78), size 5, on a 2400x1080 screen (ratio 2.22) gives size 6.25.
    /// </summary>
    void Awake()
    {
        Camera cam = GetComponent<Camera>();
        float vs = cam.orthographicSize;

        //Uity says CameraHeight = 2*cam.size
        float targetRatio = screenResolution.y / screenResolution.x;

        //current device's resolution
        float currentRatio = (float)Screen.height / Screen.width;

        //scale the view size by the ratio difference
        float viewSize = vs / targetRatio * currentRatio;
        cam.orthographicSize = viewSize;
    }

    void Start()
    {
    }

}
