/*
 * Turns a left mouse button release into a physics raycast from currentCamera, or from Camera.main
 * when none is set. It reports the result to a Lua callback whose arguments depend on the hit
 * object's tag: none for a miss or an Npc, the RaycastHit for ground, buildings, drops, players
 * and UI colliders, and the Model component for UI models. isDraging, set from outside, holds back
 * most of these calls. GetLastClickPoint repeats the ray from the stored screen position through
 * another camera.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    public LuaInterface.LuaFunction onPlayerClick;
    private RaycastHit hit;
    public bool isDraging = false;
    /// <summary>
    /// Gate for click handling; Update clears it while working and every path restores it, so it
    /// stays false only when set from outside through IsClicked.
    /// </summary>
    private bool isClicked = true;
    public Camera currentCamera;
    private Vector3 lastInputPoint;
    
    void Start()
    {
        
    }

    public bool IsClicked
    {
        set
        {
            isClicked = value;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (isClicked)
            {
                isClicked = false;
                Ray ray;
                if (currentCamera == null)
                {
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                }
                else
                {
                    ray = currentCamera.ScreenPointToRay(Input.mousePosition);
                }
                // Stored only for releases that pass the gate; GetLastClickPoint reuses it.
                lastInputPoint = Input.mousePosition;

                // On a miss Raycast leaves hit at its default, so hit.transform is null.
                Physics.Raycast(ray, out hit);

                if (hit.transform == null || hit.transform.tag == "Npc")
                {
                    isClicked = true;
                    if (onPlayerClick != null)
                    {
                        hit.point = new Vector3(0,0,0);
                        onPlayerClick.Call();
                    }
                    return;
                }

                if (hit.transform.tag == "NavMeshPanel" || hit.transform.tag == "Building" || hit.transform.tag == "DropItem" || hit.transform.tag == "Player")
                {
                    if (onPlayerClick != null && !isDraging)
                    {
                        // 技能目标选择特殊处理
                        if (this.name == "UIMainScenePanel" && currentCamera != null && currentCamera.tag == "GuiCamera")
                        {
                            isClicked = true;
                            hit.point = new Vector3(0, 0, 0);
                            onPlayerClick.Call();
                            return;
                        }
                        else
                        {
                            onPlayerClick.Call(hit);
                        }
                    }
                }

                // Unlike the branches above, this one calls Lua even while dragging.
                if (hit.transform.tag == "UICollider")
                {
                    if (onPlayerClick != null)
                    {
                        onPlayerClick.Call(hit);
                    }
                }

                if (hit.transform.tag == "UIModel")
                {
                    if (onPlayerClick != null && !isDraging)
                    {
                        // Without a Model component the release calls nothing.
                        if (hit.transform.gameObject.GetComponent<Model>() != null)
                        {
                            Model model = hit.transform.gameObject.GetComponent<Model>();
                            onPlayerClick.Call(model);
                        }
                        isClicked = true;
                    }
                    isClicked = true;
                }

                isClicked = true;
            }
        }
    }

    public Vector3 GetLastClickPoint(Camera inputCamera)
    {
        if (!isDraging)
        {
            RaycastHit hit;
            Ray ray = inputCamera.ScreenPointToRay(lastInputPoint);
            Physics.Raycast(ray,out hit);
            if (hit.transform == null) { return Vector3.zero; }
            if (hit.transform.tag == "NavMeshPanel")
            {
                return hit.point;
            }
            else if(hit.transform.tag == "Npc" || hit.transform.tag == "Player")
            {
                if (onPlayerClick != null)
                {
                    onPlayerClick.Call(hit);
                }
            }
        }
        // Zero is returned for a drag, a miss, any tag other than NavMeshPanel, and after the Npc
        // or Player callback, so it cannot be told apart from a real hit at the origin.
        return Vector3.zero;
    }
}
