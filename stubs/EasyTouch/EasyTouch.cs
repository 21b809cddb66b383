// Stand-in for the EasyTouch asset: Gesture / BaseFinger carry one finger gesture, EasyTouch
// holds the gesture events. There is no touch screen: the host (a test or the start example)
// builds a Gesture, sets its type and fields, and hands it to EasyTouch.Raise. ETCJoystick
// (EasyTouch Controls) is only named by the code.
using System;
using UnityEngine;

public static class EasyTouch
{
    public enum SwipeDirection { None }

    public enum EvtType { None, On_DragStart, On_Drag, On_DragEnd, On_PinchIn, On_PinchOut }

    public static event Action<Gesture> On_DragStart;
    public static event Action<Gesture> On_Drag;
    public static event Action<Gesture> On_DragEnd;
    public static event Action<Gesture> On_PinchIn;
    public static event Action<Gesture> On_PinchOut;

    /// Host entry: raises the event named by gesture.type to its listeners.
    public static void Raise(Gesture gesture)
    {
        Action<Gesture> handler = null;
        switch (gesture.type)
        {
            case EvtType.On_DragStart: handler = On_DragStart; break;
            case EvtType.On_Drag: handler = On_Drag; break;
            case EvtType.On_DragEnd: handler = On_DragEnd; break;
            case EvtType.On_PinchIn: handler = On_PinchIn; break;
            case EvtType.On_PinchOut: handler = On_PinchOut; break;
        }
        if (handler != null) handler(gesture);
    }
}

/// One finger's state as EasyTouch reports it.
public class BaseFinger
{
    public int fingerIndex;
    public Vector2 position;
    public GameObject pickedObject;
    public GameObject pickedUIElement;
    public bool isOverGui;
}

public class Gesture : BaseFinger
{
    public EasyTouch.EvtType type;
    public EasyTouch.SwipeDirection swipe;
    public float swipeLength;
    public Vector2 swipeVector;
    public float deltaPinch;
    public float twistAngle;
    public float twoFingerDistance;

    public Vector3 GetTouchToWorldPoint(float z)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }

    public Vector3 GetTouchToWorldPoint(Vector3 position3D) { return GetTouchToWorldPoint(Camera.main, position3D); }

    /// The touch point at the depth (in front of the camera) of position3D.
    public Vector3 GetTouchToWorldPoint(Camera camera, Vector3 position3D)
    {
        float z = camera.transform.InverseTransformPoint(position3D).z;
        return camera.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }

    public float GetSwipeOrDragAngle()
    {
        Vector2 v = swipeVector.normalized;
        return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
    }

    public Vector2 NormalizedPosition()
    {
        return new Vector2(position.x / Screen.width, position.y / Screen.height);
    }

    public bool IsOverUIElement() { return isOverGui || pickedUIElement != null; }

    /// Whether the touch lies inside the rectangle's screen area (camera null: overlay canvas).
    public bool IsOverRectTransform(RectTransform tr, Camera camera)
    {
        Vector3[] corners = new Vector3[4];
        tr.GetWorldCorners(corners);
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (Vector3 corner in corners)
        {
            Vector3 p = camera != null ? camera.WorldToScreenPoint(corner) : corner;
            minX = Mathf.Min(minX, p.x); maxX = Mathf.Max(maxX, p.x);
            minY = Mathf.Min(minY, p.y); maxY = Mathf.Max(maxY, p.y);
        }
        return position.x >= minX && position.x <= maxX && position.y >= minY && position.y <= maxY;
    }

    public GameObject GetCurrentFirstPickedUIElement() { return pickedUIElement; }

    public GameObject GetCurrentPickedObject() { return pickedObject; }
}

/// The virtual joystick component of EasyTouch Controls.
public class ETCJoystick : MonoBehaviour
{
}
