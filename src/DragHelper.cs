/*
 * Relays EasyTouch drag gestures on this object to Lua callbacks. It subscribes while enabled, and
 * each handler acts only when the gesture picked this object and comes from finger 0. A dragID of
 * -1 means callbacks get just the gesture; any other value is passed as a second argument. canDrag
 * gates all three stages, and a blocked drag start reports dragID through CantDragCallBack.
 */
using LuaInterface;
using UnityEngine;

    public class DragHelper : MonoBehaviour
    {
        public LuaFunction DragStart;
        public LuaFunction Drag;
        public LuaFunction DragEnd;
        public LuaFunction CantDragCallBack;
        public int dragID = -1;
        public bool canDrag = true;


        /// <summary>
        /// 事件默认开启
        /// </summary>
        void OnEnable()
        {
            // Subscribing here pairs with OnDisable, so a disabled object stops receiving
            // gestures.
            EasyTouch.On_Drag += OnDrag;
            EasyTouch.On_DragStart += OnDragStart;
            EasyTouch.On_DragEnd += OnDragEnd;
        }

        void UnsubscribeEvent()
        {
            EasyTouch.On_Drag -= OnDrag;
            EasyTouch.On_DragStart -= OnDragStart;
            EasyTouch.On_DragEnd -= OnDragEnd;
        }

        /// <summary>
        /// 事件默认关闭
        /// </summary>
        void OnDisable()
        {
            UnsubscribeEvent();
        }

        /// <summary>
        /// Also unsubscribes here; removing a handler that is not attached leaves the event
        /// unchanged, so running after OnDisable has no effect.
        /// </summary>
        void OnDestroy()
        {
            UnsubscribeEvent();
        }

        /// <summary>
        /// 拖动开始
        /// </summary>
        private void OnDragStart(Gesture gesture)
        {
            if (gesture.pickedObject == gameObject)
            {
                // The finger check comes before canDrag, so a second finger never triggers
                // CantDragCallBack.
                if (gesture.fingerIndex != 0)
                {
                    return;
                }

                if (!canDrag)
                {
                    if (CantDragCallBack != null) CantDragCallBack.Call(dragID);
                    return;
                }

                if (DragStart != null)
                {
                    if (dragID == -1)
                    {
                        DragStart.Call(gesture);
                    }
                    else
                    {
                        DragStart.Call(gesture, dragID);
                    }
                }
            }
        }

        /// <summary>
        /// 拖动
        /// </summary>
        private void OnDrag(Gesture gesture)
        {
            if (gesture.pickedObject == gameObject && canDrag)
            {
                if (gesture.fingerIndex != 0)
                {
                    return;
                }

                if (Drag != null)
                {
                    if (dragID == -1)
                    {
                        Drag.Call(gesture);
                    }
                    else
                    {
                        Drag.Call(gesture, dragID);
                    }
                }
            }
        }

        /// <summary>
        /// 拖动结束
        /// </summary>
        private void OnDragEnd(Gesture gesture)
        {
            // DragEnd is forwarded only if canDrag is still true when the drag ends, regardless of
            // its value when the drag started.
            if (gesture.pickedObject == gameObject && canDrag)
            {
                if (gesture.fingerIndex != 0)
                {
                    return;
                }

                if (DragEnd != null)
                {
                    if (dragID == -1)
                    {
                        DragEnd.Call(gesture);
                    }
                    else
                    {
                        DragEnd.Call(gesture, dragID);
                    }
                }
            }
        }
    }
