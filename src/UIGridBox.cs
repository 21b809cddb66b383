/*
 * Stacks its children vertically and sizes its own RectTransform to fit them. Children with no
 * children of their own are measured as GridCellItem, and the rest as GridMixItem using this box's
 * cell size. Each child is placed at the running height, which then grows by that child's height
 * plus Spacing.y.
 */
using UnityEngine;

public class UIGridBox : MonoBehaviour
{
    public float sumHeight;
    public float sumWidth;
    public float itemHeight;
    public float itemWidth;
    public float rowCount;
    public bool updateGrid;
	public Vector2 Spacing = new Vector2(0,0);
    #region Main Fun

    public void Init()
    {
        //遍历一个Grid下的子Grid的数目
        for (int i = 0; i < transform.childCount; i++)
        {
            // A child counts as a single cell only because it has no children, not because of
            // which component it carries.
            if (transform.GetChild(i).childCount == 0)
            {
                Debuger.Log(transform.childCount);

                var content = transform.GetChild(i).gameObject.GetComponent<GridCellItem>();
                if (content == null)
                {
                    Debuger.LogError("没有给物体指定脚本");
                }
                content.Init();
                var height = content.GetHeight();

                var lastHeight = 0f;

                if (i > 0)
                {
                    lastHeight = transform.GetChild(i - 1).gameObject.GetComponent<GridBasicItem>().sumHeight;
                }

                var transPos = transform.GetChild(i).gameObject.transform.localPosition;
                transform.GetChild(i).gameObject.transform.localPosition = new Vector3(transPos.x, -sumHeight, 0);
                sumHeight += height + Spacing.y ;
            }
            else
            {
                var content = transform.GetChild(i).gameObject.GetComponent<GridMixItem>();
                if (content == null)
                {
                    Debuger.LogError("没有给物体指定脚本");
                }
                content.itemHeight = itemHeight;
                content.itemWidth = itemWidth;
                content.Init();
                var height = content.GetHeight();
                var rows = content.GetRowCount();

                var lastHeight = 0f;
                if (i > 0)
                {
                    lastHeight = transform.GetChild(i - 1).gameObject.GetComponent<GridBasicItem>().sumHeight;
                }
                transform.GetChild(i).gameObject.transform.localPosition = new Vector3(0, -sumHeight, 0);
                sumHeight += height +Spacing.y ;
                rowCount += rows;
            }
        }

        var rtf = this.gameObject.GetComponent<RectTransform>();
        // Adds 200 to the content height: with children 50 and 120 high and spacing 10, they sit
        // at 0 and -60, sumHeight is 190 and the rect becomes 390 high.
        rtf.sizeDelta = new Vector2(rtf.sizeDelta.x, sumHeight + 200);
    }

    #endregion
    public void SetSpacingY(float y)
    {
        Spacing.y = y;
    }

    void Update()
    {
        if (updateGrid)
        {
            // Init adds to sumHeight and rowCount, so both are zeroed before each relayout
            // triggered through updateGrid.
            rowCount = 0;
			sumHeight = 0;
            Init();
            updateGrid = false;
        }
    }
}
