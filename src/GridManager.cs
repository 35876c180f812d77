/*
 * Divides the visible world area, minus offsets on each side, into a sizeGrid.x by sizeGrid.y grid
 * of cells. It converts grid points to world positions measured from the top-left corner, with y
 * growing downward. Awake computes the corner and cell size that Grid2WorldCoord and GetBlockScale
 * read, so those calls must come after it. OnDrawGizmos repeats the computation in the editor and
 * draws the grid lines.
 */
using UnityEngine;

public class GridManager : Singleton<GridManager> {
    public Vector2 sizeGrid = new Vector2(12, 5);
    [Header("Grid")]
    public Vector2 offsetTopLeft;
    public Vector2 offsetBottomRight;
    private Color color = Color.red;

    private Vector2 cellsSize;
    private Vector2 startPostion;
    private Vector2 endPosition;

    private void Awake () {
        var tmpTopLeft = (Vector2) Camera.main.ViewportToWorldPoint (new Vector3 (0, 1));
        var tmpBottomRight = (Vector2) Camera.main.ViewportToWorldPoint (new Vector3 (1, 0));

        startPostion = new Vector2 (tmpTopLeft.x + offsetTopLeft.x, tmpTopLeft.y - offsetTopLeft.y);
        endPosition = new Vector2 (tmpBottomRight.x - offsetBottomRight.x, tmpBottomRight.y + offsetBottomRight.y);

        var magnitudeWidth = Vector2.Distance (startPostion, new Vector2 (endPosition.x, startPostion.y));
        var magnitudeHeight = Vector2.Distance (startPostion, new Vector2 (startPostion.x, endPosition.y));

        // Example: a 10-unit-wide view with offsets of 0.5 on both sides leaves 9 units, so 12
        // columns give cells 0.75 wide.
        cellsSize = new Vector2 (magnitudeWidth / sizeGrid.x, magnitudeHeight / sizeGrid.y);
    }

    public void OnDrawGizmos () {
        var tmpTopLeft = (Vector2) Camera.main.ViewportToWorldPoint (new Vector3 (0, 1));
        var tmpBottomRight = (Vector2) Camera.main.ViewportToWorldPoint (new Vector3 (1, 0));

        startPostion = new Vector2 (tmpTopLeft.x + offsetTopLeft.x, tmpTopLeft.y - offsetTopLeft.y);
        endPosition = new Vector2 (tmpBottomRight.x - offsetBottomRight.x, tmpBottomRight.y + offsetBottomRight.y);

        var magnitudeWidth = Vector2.Distance (startPostion, new Vector2 (endPosition.x, startPostion.y));
        var magnitudeHeight = Vector2.Distance (startPostion, new Vector2 (startPostion.x, endPosition.y));

        cellsSize = new Vector2 (magnitudeWidth / sizeGrid.x, magnitudeHeight / sizeGrid.y);

        Gizmos.color = color;

        // The <= draws sizeGrid.x + 1 vertical lines, one for each column edge; the next loop does
        // the same for rows.
        for (int i = 0; i <= sizeGrid.x; i++) {
            Gizmos.DrawLine (new Vector3 (startPostion.x + i * cellsSize.x, startPostion.y), new Vector3 (startPostion.x + i * cellsSize.x, startPostion.y - sizeGrid.y * cellsSize.y));
        };

        for (int i = 0; i <= sizeGrid.y; i++) {
            Gizmos.DrawLine (new Vector3 (startPostion.x, startPostion.y - i * cellsSize.y), new Vector3 (startPostion.x + sizeGrid.x * cellsSize.x, startPostion.y - i * cellsSize.y));
        };
    }

    public Vector3 Grid2WorldCoord (Point point) {
        // Returns the top-left corner of the cell: point (2, 1) lies two cells right of
        // startPostion and one cell down.
        return new Vector3 (startPostion.x + point.x * cellsSize.x, startPostion.y - point.y * cellsSize.y, 0);
    }

    /// <summary>
    /// Return scale for block
    /// </summary>
    public Vector3 GetBlockScale (Sprite blockSpritePart) {
        // Example: a 128-pixel-wide sprite at 100 pixels per unit is 1.28 units, so a 0.75 cell
        // gives a scale of about 0.59. Cell width is used on both axes, which keeps the sprite's
        // proportions.
        var blockLength = blockSpritePart.textureRect.width / blockSpritePart.pixelsPerUnit;
        return new Vector3 (cellsSize.x / blockLength, cellsSize.x / blockLength);
    }
}
