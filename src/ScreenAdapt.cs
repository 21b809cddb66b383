/*
 * Sets the viewport of this camera, and of Camera.main when one exists, from the current screen
 * size; UpdateCamera can be called again after a size change.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ScreenAdapt : MonoBehaviour
{
    [SerializeField]
    private float screenHeight;

    [SerializeField]
    private float screenWidth;

    [SerializeField]
    private Rect r;

    // Use this for initialization
    void Start()
    {
        r = new Rect();
        UpdateCamera();
    }

    public void UpdateCamera()
    {
        screenHeight = Screen.height;
        screenWidth = Screen.width;

        // Only an exact 3:4 height-to-width ratio is letterboxed, e.g. 1024x768 gives a band of
        // height 0.75 starting at y 0.125, a 1024x576 view at 16:9; every other ratio gets the
        // full screen.
        if (screenHeight / screenWidth == 0.75f)
        {
            r.width = 1.0f;
            r.height = screenHeight / screenWidth;
            r.x = 0;
            r.y = (1.0f - r.height) / 2;
        }
        else
        {
            r.width = 1.0f;
            r.height = 1.0f;
            r.x = 0;
            r.y = 0;
        }
        this.GetComponent<Camera>().rect = r;

        if (Camera.main)
        {
            Camera.main.rect = r;
        }
    }

    public Rect GetCameraRect()
    {
        return r;
    }
}
