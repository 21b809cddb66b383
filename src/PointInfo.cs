/*
 * Data for one grid cell: its coordinate, an int walk flag, the int fields F, G and H, a link to
 * another cell and a raw world position.
 */
using UnityEngine;

public class PointInfo
{
    public Vector2 point;   // x=列号   y=行号
    public int walkAble;
    public int F = 0;
    public int G = 0;
    public int H = 0;
    public PointInfo pointInfo;
    public Vector3 worldPosition;

    public PointInfo(Vector2 point)
    {
        this.point = point;
    }

    // 单位转换米
    public Vector3 WorldPosition
    {
        get
        {
            // Raw units are divided by 100000 and the height is fixed at 2, e.g. x = 250000
            // becomes 2.5.
            return new Vector3(worldPosition.x / 100000, 2, worldPosition.z / 100000);
        }
    }
}
