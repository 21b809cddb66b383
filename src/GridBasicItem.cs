/*
 * Base for grid layout pieces: it stores cell size, row count and total size, which subclasses
 * fill in when they override Init and OrderItems.
 */
using UnityEngine;
/// <summary>
/// 网格基本类,衍生出Cell跟Mix两种
/// </summary>
public class GridBasicItem : MonoBehaviour
{
    public float itemWidth;
    public float itemHeight;
    public int rowCount;
    public float sumHeight = -1;
    public float sumWidth = -1;

    public virtual void Init() { }

    public virtual float GetWidth()
    {
        return sumWidth;
    }
    public virtual float GetHeight()
    {
        return sumHeight;
    }
    public virtual int GetRowCount() 
    {
        return rowCount;
    }
    public virtual void OrderItems() { }
}
