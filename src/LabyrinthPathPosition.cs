/*
 * Records one open path end: path index, grid cell, heading.
 */
using UnityEngine;

public class LabyrinthPathPosition
{
    public int index;
    public int xPos;
    public int yPos;
    /// <summary>
    /// 0 grows +y, 1 +x, 2 -y, 3 -x.
    /// </summary>
    public int direction;

    public LabyrinthPathPosition(int i, int x, int y, int d)
    {
        index = i;
        xPos = x;
        yPos = y;
        direction = d;
    }
}
