/*
 * Lets a card image be dragged with EasyTouch gestures and reports the drag to Lua. Init
 * subscribes to the gesture events, finds the UI camera and enables dragging. Each handler acts
 * only when this object was picked, a card icon is set and canDrag is true. Drag start stores the
 * offset between touch and card. Drag keeps the card at that offset and casts a ray from the main
 * camera through the mouse to send the hit point to Lua.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
using SimpleFramework.Manager;

public class UIDragHelper : MonoBehaviour {

	public Image cardIcon;
    public LuaFunction onCardClick;
	public int CostNum
	{
		get{ return energyCost; }
		set{ energyCost = value; }
	}
	public bool IsClicked{
		get{ return isClicked; }
		set{ }
	}
    public LuaFunction LuaOnDrag { set { luaOnDrag = value; } }
    public LuaFunction LuaOnDragStart { set { luaOnDragStart = value; } }
    public LuaFunction LuaOnDragEnd { set { luaOnDragEnd = value; } }
    public int energyCost = -1;
	public int cardID;
	public int cardIndex;
	private Vector3 deltaPosition;
	private Camera  uiCamera;
	private bool isClicked = false;
	private UIManager uiManager;
    protected RaycastHit hit = new RaycastHit();
	public bool canDrag = false;
    
    protected LuaFunction luaOnDrag;
    protected LuaFunction luaOnDragStart;
    protected LuaFunction luaOnDragEnd;

	private void AddTouchListener()
	{
		EasyTouch.On_Drag += OnDrag;
		EasyTouch.On_DragStart+=OnDragStart;
        EasyTouch.On_DragEnd += OnDragEnd;
	}

	private void RemoveTouchListener()
	{
		EasyTouch.On_Drag -= OnDrag;
		EasyTouch.On_DragStart-=OnDragStart;
		EasyTouch.On_DragEnd-=OnDragEnd;
	}

	/// <summary>
	/// Must run before any drag, because it supplies uiCamera and turns on canDrag, which starts
	/// false.
	/// </summary>
	public void Init()
	{
		AddTouchListener ();
		uiManager = AppFacade.Instance.GetManager<UIManager>("UIManager");
		SceneManager sceneManager = AppFacade.Instance.GetManager<SceneManager>("SceneManager");
		uiCamera = sceneManager.GetUIRoot("Camera").GetComponent<Camera>();
		canDrag = true;
	}

	private void OnCardClick()
	{
		if (onCardClick != null) {
            onCardClick.Call((double)cardIndex);
		}
	}

	//设置是否可以拖拽
	public void SetCardDrag(bool value)
	{
		// Also sets the icon material's _Lerp float: 0 when draggable, 1 when locked.
		canDrag = value;
		if (value) {
			cardIcon.material.SetFloat ("_Lerp",0.0f);
		} else {
			cardIcon.material.SetFloat ("_Lerp",1.0f);
		}
	}

	protected void OnDragStart(Gesture gesture)
	{
		if (cardIcon == null) {
			return;
		}
		if (!canDrag) {
			return;
		}
		if (gesture.pickedObject == gameObject) {
			Vector3 mousePos = gesture.GetTouchToWorldPoint (uiCamera,gesture.pickedObject.transform.position);
			deltaPosition = mousePos - transform.position;
            if (luaOnDragStart != null)
            {
                luaOnDragStart.Call(cardID,cardIndex,deltaPosition.x,deltaPosition.z);
            }
		}
	}

	protected void OnDrag(Gesture gesture)
	{
		if (cardIcon == null) {
			return;
		}
		if (!canDrag) {
			return;
		}
		if (gesture.pickedObject == gameObject) {
			Vector3 mousePos = gesture.GetTouchToWorldPoint (uiCamera,gesture.pickedObject.transform.position);
			transform.position = mousePos - deltaPosition;
            Ray ray = (Camera.main).ScreenPointToRay(Input.mousePosition);
            // Uses ray length 600 and layer mask 9; the final bool tells Lua whether anything was
            // hit, along with the x and z of the hit point.
            Physics.Raycast(ray, out hit, 600, 9);
            if (hit.transform != null)
            {
				if (luaOnDrag != null) {
					luaOnDrag.Call(cardIndex, hit.point.x, hit.point.z, true);
				}
            }
            else if (luaOnDrag != null) {
				luaOnDrag.Call(cardIndex, hit.point.x, hit.point.z, false);
			}
		}
	}
     
	protected void OnDragEnd(Gesture gesture)
	{
        if (cardIcon == null)
        {
            return;
        }
		if (!canDrag) {
			return;
		}
		// Repeats OnDrag's hit test on release, so Lua gets the drop point and whether it landed
		// on a hit.
		if (gesture.pickedObject == gameObject) {
			Ray ray = (Camera.main).ScreenPointToRay(Input.mousePosition);
			Physics.Raycast(ray, out hit, 600, 9);
			if (hit.transform == null)
			{
				luaOnDragEnd.Call(cardIndex, hit.point.x, hit.point.z,false);
				return;
			}
			luaOnDragEnd.Call(cardIndex, hit.point.x, hit.point.z, true);
		}
	}
}
