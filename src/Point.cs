using UnityEngine;

[System.Serializable]
/// <summary>
/// Ккласс для хранения координат
/// </summary>
public class Point {
    /// <summary>
    /// x is the column and y the row. Grid2WorldCoord counts rows downward from the top-left.
    /// </summary>
    public int x;
    public int y;

    public Point (int _x, int _y) {
        x = _x;
        y = _y;
    }
}
