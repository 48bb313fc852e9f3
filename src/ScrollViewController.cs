/*
 * Sizes the grid inside a scroll view from screen fractions. Cell size, spacing and padding are
 * stored as fractions of the screen, and every setter recomputes the layout at once, so
 * InitCellValues triggers five recomputations in a row. UpdateSize first runs the base element
 * sizing, then writes pixel values into the first GridLayoutGroup found among its children,
 * inactive ones included.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScrollViewController : UIElement
{
    Vector2 _cellSize;
    Vector2 _cellSpacing;
    float _topPadding;
    float _leftPadding;
    float _cellLeftPadding;

    public Vector2 CellSize
    {
        get
        {
            return _cellSize;
        }
        set
        {
            _cellSize = value;
            UpdateSize();
        }
    }

    public Vector2 CellSpacing
    {
        get
        {
            return _cellSpacing;
        }
        set
        {
            _cellSpacing = value;
            UpdateSize();
        }
    }

    public float TopPadding
    {
        get
        {
            return _topPadding;
        }
        set
        {
            _topPadding = value;
            UpdateSize();
        }
    }

    public float LeftPadding
    {
        get
        {
            return _leftPadding;
        }
        set
        {
            _leftPadding = value;
            UpdateSize();
        }
    }

    public float CellLeftPadding
    {
        get
        {
            return _cellLeftPadding;
        }
        set
        {
            _cellLeftPadding = value;
            UpdateSize();
        }
    }

    public void InitCellValues(Vector2 tempCellSize, Vector2 tempCellSpacing, float tempTopPadding, float tempLeftPadding, float tempCellLeftPadding)
    {
        CellSize = tempCellSize;
        CellSpacing = tempCellSpacing;
        TopPadding = tempTopPadding;
        LeftPadding = tempLeftPadding;
        CellLeftPadding = tempCellLeftPadding;
    }

    public override void UpdateSize()
    {
        base.UpdateSize();
        GridLayoutGroup gridLayoutGroupRef = base.GetComponentInChildren<GridLayoutGroup>(true);
        // Each axis is scaled separately: a cell of 0.1 by 0.05 on a 1920 by 1080 screen becomes
        // 192 by 54 pixels.
        gridLayoutGroupRef.cellSize = CellSize * new Vector2(displayController.screenWidth, displayController.screenHeight);
        gridLayoutGroupRef.spacing = CellSpacing * new Vector2(displayController.screenWidth, displayController.screenHeight);
        // Spacing is rounded to whole pixels, while the int casts below truncate the padding, so
        // 0.0125 of 1080, which is 13.5, becomes 13.
        gridLayoutGroupRef.spacing = Vector2Int.RoundToInt(gridLayoutGroupRef.spacing);
        gridLayoutGroupRef.padding.top = (int)(TopPadding * displayController.screenHeight);
        gridLayoutGroupRef.padding.left = (int)(LeftPadding * displayController.screenWidth);
    }
}
