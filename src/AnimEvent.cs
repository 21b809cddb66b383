/*
 * Forwards an animation event to the assigned Lua function, doing nothing when none is set.
 */
using LuaInterface;
using UnityEngine;

    public class AnimEvent : MonoBehaviour
    {
        public LuaFunction callBackFun;

        public void CreateAnimEventEffect()
        {
            if (callBackFun != null)
            {
                callBackFun.Call();
            }
        }
    }
