/*
 * Forwards UI pointer events on this object to Lua callbacks, passing buttonName or getInt. A
 * press calls onPlayerDown and onGetInt. If onPlayerClick or onPlayerPress is set, the press also
 * starts a hold, during which Update repeats onPlayerClick every interval seconds. Releasing the
 * pointer or leaving the object ends the hold.
 */
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;


    /// <summary>
    /// 按钮按住监听类
    /// </summary>
    public class ButtonInput : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerExitHandler
    {
        public LuaFunction onPlayerClick;
        public LuaFunction onPlayerPress;
        public LuaFunction onPlayerDown;
        public LuaFunction onPlayerPressUp;
        public LuaFunction onPlayerPressEnd;
        public LuaFunction onGetInt;

        private bool isPointDown;
        public int getInt = 0;

        public string buttonName = "true";
        private float lastInvokeTime;
        public float interval = 0.1f;

        void Update()
        {
            if (isPointDown && (Time.time - lastInvokeTime) > interval)
            {
                if (onPlayerClick != null)
                {
                    onPlayerClick.Call(buttonName);
                }
                if (onPlayerPress != null)
                {
                    // Clearing it makes the press callback fire only once, after the first
                    // interval of the first hold, until Lua assigns it again.
                    onPlayerPress.Call(buttonName);
                    //一直按下的时候出发一次抛弃事件
                    onPlayerPress = null;
                }
                // Example: with interval 0.1, holding for 0.35 s gives the click at press time
                // plus about three repeats, depending on frame timing.
                lastInvokeTime = Time.time;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPlayerClick != null || onPlayerPress != null)
            {
                if (onPlayerClick != null)
                {
                    onPlayerClick.Call(buttonName);
                }
                isPointDown = true;
                lastInvokeTime = Time.time;
            }
            if (onPlayerDown != null)
            {
                onPlayerDown.Call(buttonName);
            }
            if(onGetInt != null)
            {
                onGetInt.Call(getInt);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onPlayerPressUp != null)
            {
                onPlayerPressUp.Call(buttonName);
            }
            isPointDown = false;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (onPlayerPressEnd != null)
            {
                onPlayerPressEnd.Call(buttonName);
            }

            isPointDown = false;
        }

    }
