/*
 * Tracks what lies under the mouse. While updatePoint is on, each frame casts a ray from rayCamera
 * up to maxDistance against layerMask and keeps the hit and its point. StartUpdate also samples at
 * once, so the values are current in the same frame.
 */
using UnityEngine;

public class RaycastHelper : MonoBehaviour
{
    public bool updatePoint = false;
    public Camera rayCamera = null;
    private RaycastHit hit = new RaycastHit();
    private Vector3 hitPoint;
    public float maxDistance = 200;
    /// <summary>
    /// -1 sets every bit, so all layers are tested.
    /// </summary>
    public int layerMask = -1;

    public Camera RayCamera
    {
        set
        {
            rayCamera = value;
        }
    }

    /// <summary>
    /// 鼠标可能会有有延迟而报错
    /// </summary>
    void Awake()
    {
        // Defaults to Camera.main when none is set. The RayCamera setter replaces it.
        if (rayCamera == null) rayCamera = Camera.main;
    }

    void Update()
    {
        if (updatePoint)
        {
            Ray ray = rayCamera.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hit, maxDistance, layerMask);
            if (hit.transform != null)
            {
                hitPoint = hit.point;
            }
            else
            {
                // A miss reports the origin, which cannot be told apart from a real hit at (0, 0,
                // 0).
                hitPoint = new Vector3(0, 0, 0);
            }
        }
    }

    public GameObject GetHitGameObject()
    {
        if (hit.transform == null) { return null; }
        return hit.transform.gameObject;
    }

    public void StartUpdate()
    {
        updatePoint = true;
        this.Update();
    }

    public void StopUpdate()
    {
        updatePoint = false;
    }

    public Vector3 GetHitPoint()
    {
        return hitPoint;
    }
}
