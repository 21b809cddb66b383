/*
 * A ScrollRect that reports the start, each step and the end of a drag to optional Lua callbacks,
 * passing the PointerEventData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollHelper : ScrollRect
{
    public LuaInterface.LuaFunction onStartDrag;
    public LuaInterface.LuaFunction onScrollDrag;
    public LuaInterface.LuaFunction onScrollDragOver;

    public override void OnEndDrag(PointerEventData eventData)
    {
        // The base handler runs first, so the scroll view has already reacted when Lua is called.
        base.OnEndDrag(eventData);

        if (onScrollDragOver != null)
        {
            onScrollDragOver.Call(eventData);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);

        if (onScrollDrag != null)
        {
            onScrollDrag.Call(eventData);
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        if (onStartDrag != null)
        {
            onStartDrag.Call(eventData);
        }
    }
}
