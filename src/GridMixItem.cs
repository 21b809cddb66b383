/*
 * Lays out its children as a grid. Plain image children fill rows of columnCount cells. Children
 * that carry a grid component start a new line and lay themselves out with the same cell size.
 * Init caches the child count and checks the first child, then OrderItems positions everything and
 * leaves the total size and row count for a parent to read. The parent must set itemWidth and
 * itemHeight before Init.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Mix所在物体的父类
/// </summary>
public class GridMixItem: GridBasicItem
{
    public Vector2 Spacing = new Vector2(0, 0);
    public bool update;
    public int columnCount = 3;
    /// <summary>
    /// Cached by Init and iterated by OrderItems, so call Init rather than OrderItems after
    /// children change.
    /// </summary>
    public int childCount = -1;


    public override void Init()
    {
        rowCount = 0;
        childCount = transform.childCount;
        if (transform.childCount == 0)
        {
            return;
        }
        var child = transform.GetChild(0);
        if (child != null)
        {
            var img = child.gameObject.GetComponent<Image>();
            if (img == null)
            {
                Debuger.Log(child.gameObject.name);
                Debuger.LogError("目前只针对image进行排列");
                return;
            }
        }
        else
        {
            Debuger.LogError("没有子节点");
            return;
        }
        OrderItems();
    }

    public void SetSpacing(float x, float y)
    {
        Spacing.x = x;
        Spacing.y = y;
    }

    public override void OrderItems()
    {
        float _x = 0;
        float _y = 0;
        sumWidth = 0;

        int k = 0;
        int j = 0;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = transform.GetChild(i);
            var gridItem = child.GetComponent<GridBasicItem>();
            if (gridItem != null)
            {
                // A nested grid placed after plain cells first moves down past the current row,
                // because _x is non-zero once a cell has been placed.
                if (_x != 0)
                {
                    _y += Spacing.y + itemHeight;
                }
                j = 0;
                gridItem.itemWidth = itemWidth;
                gridItem.itemHeight = itemHeight;
                gridItem.Init();
                gridItem.transform.localPosition = new Vector3(gridItem.transform.localPosition.x, -_y, 0);
                _y += Spacing.y + gridItem.GetHeight();
                rowCount += gridItem.GetRowCount();
                k++;
                _x = 0;
                sumHeight = _y;
                sumWidth = Mathf.Max(sumWidth, gridItem.GetWidth());
            }
            else
            {
                // Plain-cell rows are ceil(childCount / columnCount) over all children, replacing
                // any total gathered from nested grids: 7 children in 3 columns give 3 rows.
                if (childCount % columnCount == 0)
                {
                    rowCount = childCount / columnCount;
                }
                else
                {
                    rowCount = childCount / columnCount + 1;
                }

                // Wraps after columnCount cells: with itemWidth 100 and Spacing.x 10, cells sit at
                // x 0, 110 and 220, and the fourth starts a new row at x 0.
                if (j == columnCount)
                {
                    j = 0;
                    _y += Spacing.y + itemHeight;
                    k++;
                    _x = 0;
                }
                var _curX = _x;
                _x += itemWidth + Spacing.x;
                var _curY = _y;
                child.localPosition = new Vector3(_curX, -_curY, 0);
                sumWidth = Mathf.Max(sumWidth, _curX + itemWidth);

                // The total height comes from the last child's row; if the first child is itself a
                // grid, its height replaces itemHeight.
                if (i == childCount - 1)
                {
                    var firstGridItem = transform.GetChild(0).GetComponent<GridBasicItem>();
                    if (firstGridItem != null)
                    {
                        sumHeight = _curY + firstGridItem.GetHeight();
                        sumWidth = Mathf.Max(sumWidth, _curX + firstGridItem.GetWidth());
                    }
                    else
                    {
                        sumHeight = _curY + itemHeight;
                    }
                }
                j++;
            }
        }
    }

    void Update()
    {
        if (update)
        {
            Init();
            update = false;
        }
    }
}
