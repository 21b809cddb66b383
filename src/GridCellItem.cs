/*
 * Sizes a single cell from its Image's preferred size and uses that same size as its total width
 * and height.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Cell所在物体的父类
/// </summary>
public class GridCellItem : GridBasicItem
{
    public Vector2 Spacing = new Vector2(0, 5);
    public bool update;

    public override void Init()
    {
        var img = gameObject.GetComponent<Image>();
        if (img == null)
        {
            Debuger.LogError("目前只针对image进行排列");
            return;
        }
        itemWidth = img.preferredWidth;
        itemHeight = img.preferredHeight;
        sumHeight = itemHeight;
        sumWidth = itemWidth;
        // Keeps x and sets local y to Spacing.y, so the cell sits that far above its parent's
        // origin; without an Image none of this runs.
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Spacing.y, 0);
    }

    public void SetSpacing(int x, int y)
    {
        Spacing.x = x;
        Spacing.y = y;
    }
}
