/*
 * Forwards EasyTouch pinch-in and pinch-out gestures to Lua callbacks while enabled, without
 * passing the gesture data.
 */
using UnityEngine;

public class PinchHelper : MonoBehaviour
{
    public LuaInterface.LuaFunction funOnPinchIn;
    public LuaInterface.LuaFunction funOnPinchOut;

    void OnEnable()
    {
        EasyTouch.On_PinchIn += OnPinchIn;
        EasyTouch.On_PinchOut += OnPinchOut;
    }

    /// <summary>
    /// Called from both OnDisable and OnDestroy; removing a handler that is not attached leaves a
    /// C# event unchanged, so the second call does nothing.
    /// </summary>
    void UnsubscribeEvent()
    {
        EasyTouch.On_PinchIn -= OnPinchIn;
        EasyTouch.On_PinchOut -= OnPinchOut;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void OnPinchOut(Gesture gesture)
    {
        if (funOnPinchOut != null)
        {
            funOnPinchOut.Call();
        }
    }

    void OnPinchIn(Gesture gesture)
    {
        if (funOnPinchIn != null)
        {
            funOnPinchIn.Call();
        }
    }
}
