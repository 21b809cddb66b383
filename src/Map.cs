/*
 * Holds the id, name and type of a map kept in the resource pool.
 */
using SimpleFramework.Manager;
using UnityEngine;
using LuaInterface;

/// <summary>
/// 当前资源池中存在的地图数据
/// </summary> 
public class Map
{
    public string id { get; set; }
    public string name { get; set; }
    public MapType type { get; set; }
}
