/*
 * Forwards Unity trigger enter and exit events to Lua callbacks with the other collider's
 * GameObject, and adds targetID as a second argument when it is set.
 */
using UnityEngine;

public class TriggerHelper : MonoBehaviour
{
    public int targetID = 0;
    public LuaInterface.LuaFunction onTriggerEnter;
    public LuaInterface.LuaFunction onTriggerExit;

    void OnTriggerEnter(Collider collider)
    {
        if (onTriggerEnter != null)
        {
            // 0 means no ID, so an ID of 0 is never passed to Lua.
            if (targetID != 0)
            {
                onTriggerEnter.Call(collider.gameObject, targetID);
            }
            else
            {
                onTriggerEnter.Call(collider.gameObject);
            }
        }
    }
    void OnTriggerExit(Collider collider)
    {
        if (onTriggerExit != null)
        {
            if (targetID != 0)
            {
                onTriggerExit.Call(collider.gameObject, targetID);
            }
            else
            {
                onTriggerExit.Call(collider.gameObject);
            }
        }
    }
}
