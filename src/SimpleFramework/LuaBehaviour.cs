using UnityEngine;
using SimpleFramework;

/// <summary>
/// A View whose Lua side is the Lua table named like its GameObject.
/// </summary>
public class LuaBehaviour : View
{
    protected bool initialize = false;

    /// <summary>
    /// Calls the Lua function "objectName.func"; a clone's "(Clone)" suffix is left out.
    /// </summary>
    protected object[] CallMethod(string func, params object[] args)
    {
        return Util.CallMethod(name.Replace("(Clone)", string.Empty), func, args);
    }
}
