using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LabyrinthScript : MonoBehaviour
{
    [Header("Labyrinth Settings")]
    public int labyrinthWidth = 25;
    public int labyrinthHeight = 25;
    public int pathComplexity = 4;
    public int roomNumber = 3;
    public int roomSizeMin = 5;
    public int roomSizeMax = 15;

    [Header("UI Stuff")]
    public TMP_InputField labWidth;
    public TMP_InputField labHeight;
    public Slider pathsCount;
    public TMP_InputField roomNum;
    public TMP_InputField sizeMin;
    public TMP_InputField sizeMax;

    List<LabyrinthPathPosition> labyrinthPaths = new List<LabyrinthPathPosition>();
    List<LabyrinthPathPosition> labyrinthPathsCopy = new List<LabyrinthPathPosition>();
    int[,] labyrinthLayout;

    int pathLengthMin = 5; //We calculate these in SetupPathLength()
    int pathLengthMax = 7;

    public GameObject wall;
    public GameObject floor;

    Camera cam;

    /// <summary>
    /// Set when any input field fails to parse; GenerateLabyrinth then leaves the old layout
    /// untouched.
    /// </summary>
    bool doNothingBecauseHeDidAnUpsi;

    void Start()
    {

    }

    public void GenerateLabyrinth()
    {
        GetInputValues();

        if (doNothingBecauseHeDidAnUpsi)
        {
            return;
        }

        ClearOldLabyrinth();
        SetupCamera();

        labyrinthLayout = new int[labyrinthWidth, labyrinthHeight];

        //Set all of the Labyrinth Indicies to 0 = empty space
        for (int i = 0; i < (labyrinthWidth * labyrinthHeight); i++)
        {
            // Cell i maps to x = i % width, y = i / width, so every cell of the width by height
            // grid is visited once.
            labyrinthLayout[i % labyrinthWidth, i / labyrinthWidth] = 0;
        }

        SetupPathLength();
        GenerateStartPoints(pathComplexity);
        ContinuePaths();

        //Finallt set all of the non-0 spaces to 1 = filled space
        for (int i = 0; i < (labyrinthWidth * labyrinthHeight); i++)
        {
            // Path cells hold their path index (1 and up) until here; collapsing them to 1 lets
            // PlaceRooms test for floor with index 1.
            if (labyrinthLayout[i % labyrinthWidth, i / labyrinthWidth] != 0)
                labyrinthLayout[i % labyrinthWidth, i / labyrinthWidth] = 1;
        }

        // Rooms are placed after the collapse, so they only ever overlap floor marked 1.
        PlaceRooms();

        PlaceLabyrinth();
    }

    void GetInputValues()
    {
        doNothingBecauseHeDidAnUpsi = false;

        try
        {
            labyrinthWidth = int.Parse(labWidth.text);
            labyrinthHeight = int.Parse(labHeight.text);
            pathComplexity = (int)pathsCount.value;
            roomNumber = int.Parse(roomNum.text);
            roomSizeMin = int.Parse(sizeMin.text);
            roomSizeMax = int.Parse(sizeMax.text);
        }
        catch
        {
            // Fields parsed before the failing one keep their new values.
            doNothingBecauseHeDidAnUpsi = true;
            return;
        }
    }

    void ClearOldLabyrinth()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    void SetupCamera()
    {
        cam = Camera.main;
        // Integer division, so an odd size such as 25 centres the camera on 12.
        cam.transform.position = new Vector3(labyrinthWidth / 2, labyrinthHeight / 2, -10);
        cam.orthographicSize = labyrinthHeight / 1.75f;
    }

    void SetupPathLength()
    {
        // For a 25 by 25 grid: min = 50 / 15 = 3, max = 50 / 5 = 10.
        pathLengthMin = (labyrinthWidth + labyrinthHeight) / 15;
        pathLengthMax = (labyrinthWidth + labyrinthHeight) / 5;

        // Min is kept at 2 or more, and max at least min + 1, so Random.Range(min, max) always has
        // a value to return.
        pathLengthMin = Mathf.Clamp(pathLengthMin, 2, int.MaxValue);
        pathLengthMax = Mathf.Clamp(pathLengthMax, pathLengthMin + 1, int.MaxValue);
    }

    /// <summary>
    /// The method for generating labyrinths
    /// </summary>
    /// <param name="count">How many start paths should be generated</param>
    void GenerateStartPoints(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Random.Range with ints excludes the upper bound, so start points lie inside the
            // grid.
            int xPos = Random.Range(0, labyrinthWidth);
            int yPos = Random.Range(0, labyrinthHeight);

            //For every entry point, 4 new entries have to be made for every direction
            for (int j = 0; j < 4; j++)
            {
                // Each start point gets its own index (i + 1), so 0 stays free to mean empty and
                // paths can tell each other apart.
                labyrinthPaths.Add(new LabyrinthPathPosition(i + 1, xPos, yPos, j));
            }
            labyrinthLayout[xPos, yPos] = i + 1;
        }
    }

    
    /// <summary>
    /// Each pass grows every open path end by one segment; ends that stop (edge or collision) add
    /// nothing, and recursion ends when no end is left that another path's cell could stop.
    /// </summary>
    /// <param name="pass">How many passes came before this one</param>
    void ContinuePaths(int pass = 0)
    {
        //Copy List so we can iterate over it without breaking 'enumeration'
        labyrinthPathsCopy.Clear();
        // Each pass adds to labyrinthPaths while walking the copy, so the list is moved into the
        // copy first.
        foreach (LabyrinthPathPosition currentPos in labyrinthPaths)
        {
            labyrinthPathsCopy.Add(currentPos); //Add all positions to the copy     
        }
        labyrinthPaths.Clear();         //then clear

        foreach (LabyrinthPathPosition currentPos in labyrinthPathsCopy)
        {
            GenerateNewPath(currentPos);
        }

        // Ends stop on another path's cell; where none has such a cell left to meet (as with a
        // single start point), they would grow without end, so they are not grown again. Ends that
        // can never reach one (on a small grid every segment is 2 long, so an end keeps to every
        // other cell) stop after 1000 passes, far more than a layout takes and few enough for the
        // stack.
        if (pass < 1000 && labyrinthPaths.Exists(end => CheckAreaForOtherPaths(0, labyrinthWidth - 1, 0, labyrinthHeight - 1, end.index).Item3))
        {
            ContinuePaths(pass + 1);
        }
        else
        {
            labyrinthPaths.Clear(); //Drop ends that are left, so the next layout does not grow them
        }
    }
    
    void GenerateNewPath(LabyrinthPathPosition lpp)
    {
        bool goingOutsideLabyrinth = false;
        int pathLength = 0;
        int originalPathDirection = lpp.direction; //Save original direction

        int shouldBreak = 0;
        do
        {
            goingOutsideLabyrinth = false;

            //Set Path Direction
            int dirChange = Random.Range(-1, 2); //-1 / 0 / 1
            // Turns are always taken relative to the direction the segment came in with, so a path
            // can drift left or right but never reverse.
            lpp.direction = SetPathDirection(lpp, originalPathDirection, dirChange);

            //Get Pathlength
            pathLength = Random.Range(pathLengthMin, pathLengthMax);

            //Check for edge collisions
            if (lpp.direction == 0 && lpp.yPos + pathLength >= labyrinthHeight)
            {
                goingOutsideLabyrinth = true;
            }
            if (lpp.direction == 1 && lpp.xPos + pathLength >= labyrinthWidth)
            {
                goingOutsideLabyrinth = true;
            }
            if (lpp.direction == 2 && lpp.yPos - pathLength < 0)
            {
                goingOutsideLabyrinth = true;
            }
            if (lpp.direction == 3 && lpp.xPos - pathLength < 0)
            {
                goingOutsideLabyrinth = true;
            }

            // After 10000 tries that all leave the grid, the end is dropped.
            shouldBreak++;
        }
        while (goingOutsideLabyrinth && shouldBreak < 10000);

        if (!goingOutsideLabyrinth)
        {
            (int, int, bool) collision = (int.MaxValue, int.MaxValue, false);

            if (lpp.direction == 0)
            {
                collision = CheckAreaForOtherPaths(lpp.xPos, lpp.xPos, lpp.yPos, lpp.yPos + pathLength, lpp.index);
            }
            else if (lpp.direction == 1)
            {
                collision = CheckAreaForOtherPaths(lpp.xPos, lpp.xPos + pathLength, lpp.yPos, lpp.yPos, lpp.index);
            }
            else if (lpp.direction == 2)
            {
                collision = CheckAreaForOtherPaths(lpp.xPos, lpp.xPos, lpp.yPos, lpp.yPos - pathLength, lpp.index);
            }
            else if (lpp.direction == 3)
            {
                collision = CheckAreaForOtherPaths(lpp.xPos, lpp.xPos - pathLength, lpp.yPos, lpp.yPos, lpp.index);
            }

            // On a collision the fill stops at the hit cell, so the path joins the other path
            // there and does not continue.
            FillLabyrinthArea(lpp.xPos, collision.Item1, lpp.yPos, collision.Item2, lpp.index);

            if (!collision.Item3)
            {
                //Add new entry to list so it can get iterate upon. This is done after the bit further up
                labyrinthPaths.Add(new LabyrinthPathPosition(lpp.index, collision.Item1, collision.Item2, lpp.direction));
            }
        }
    }

    /// <summary>
    /// Sets the Direction of a Path based on the current Direction, and on a change between -1 (left) to 1 (right)
    /// </summary>
    /// <param name="lpp"> current path position</param>
    /// <param name="dir"> current direction</param>
    /// <param name="turn"> change in direction -1 (left) to 1 (right)</param>
    /// <returns></returns>
    int SetPathDirection(LabyrinthPathPosition lpp, int dir, int turn)
    {
        // Wraps -1 to 3 and 4 to 0; turn must be -1, 0 or 1 for this to stay in 0..3.
        int newDirection = dir + turn;
        if (newDirection == -1)
            newDirection = 3;
        else if (newDirection == 4)
            newDirection = 0;

        return newDirection;
    }

    /// <summary>
    /// Checks all spaces between two points for spaces not 0 and not this index
    /// </summary>
    /// <param name="xPosMin"> </param>
    /// <param name="xPosMax"></param>
    /// <param name="yPosMin"></param>
    /// <param name="yPosMax"></param>
    /// <param name="index"> the index which is to avoid</param>
    /// <returns> xpos, ypos, bool (collision occured)</returns>
    (int, int, bool) CheckAreaForOtherPaths(int xPosMin, int xPosMax, int yPosMin, int yPosMax, int index)
    {
        int xMin, xMax;
        int yMin, yMax;

        //Get minimal values in case the loops goes backwards
        if (xPosMin <= xPosMax)
        {
            xMin = xPosMin;
            xMax = xPosMax;
        }
        else
        {
            xMin = xPosMax;
            xMax = xPosMin;
        }
        if (yPosMin <= yPosMax)
        {
            yMin = yPosMin;
            yMax = yPosMax;
        }
        else
        {
            yMin = yPosMax;
            yMax = yPosMin;
        }
        // Both bounds are inclusive.
        for (int xPos = xMin; xPos <= xMax; xPos++)
        {
            for (int yPos = yMin; yPos <= yMax; yPos++)
            {
                // Cells of the same path are ignored, so a path may cross or run along itself.
                if (labyrinthLayout[xPos, yPos] != 0 && labyrinthLayout[xPos, yPos] != index)
                {
                    // The first hit in x-then-y order is returned, not the one nearest the path
                    // start.
                    return (xPos, yPos, true);
                }
            }
        }
        // With no hit, the second corner passed in is returned as the new path end.
        return (xPosMax, yPosMax, false); //no collision found
    }

    void PlaceRooms()
    {
        for (int i = 0; i < roomNumber; i++)
        {
            //Generate Position and Size
            bool fits;
            (int xPos, int yPos, int width, int height) roomBlueprint = (0, 0, 0, 0);
            int shouldBreak = 0;
            do
            {
                // Random.Range excludes the top, and the edge test below then rejects rooms that
                // would reach the last row or column.
                roomBlueprint.xPos = Random.Range(0, labyrinthWidth - roomSizeMin);
                roomBlueprint.yPos = Random.Range(0, labyrinthHeight - roomSizeMin);

                // Plus one makes roomSizeMax itself possible.
                roomBlueprint.width = Random.Range(roomSizeMin, roomSizeMax + 1);
                roomBlueprint.height = Random.Range(roomSizeMin, roomSizeMax + 1);

                //Check for edge collision first
                if (roomBlueprint.xPos + roomBlueprint.width < labyrinthWidth && roomBlueprint.yPos + roomBlueprint.height < labyrinthHeight)
                {
                    // Item3 is true when the area holds at least one floor cell, so a room is kept
                    // only if it touches an existing path.
                    fits = CheckAreaForIndex(roomBlueprint.xPos, roomBlueprint.xPos + roomBlueprint.width, roomBlueprint.yPos, roomBlueprint.yPos + roomBlueprint.height, 1).Item3;

                }
                else
                {
                    fits = false;
                }

                shouldBreak++;
            }
            while (!fits && shouldBreak < 10000);

            //place
            

            if (fits)
            {
                // The filled area is inclusive on both ends, so a room is width + 1 by height + 1
                // cells.
                FillLabyrinthArea(roomBlueprint.xPos, roomBlueprint.xPos + roomBlueprint.width, roomBlueprint.yPos, roomBlueprint.yPos + roomBlueprint.height, 1);
            }
        }
    }

    /// <summary>
    /// Checks if there is a block with the given index in the area
    /// </summary>
    /// <param name="xPosMin"></param>
    /// <param name="xPosMax"></param>
    /// <param name="yPosMin"></param>
    /// <param name="yPosMax"></param>
    /// <returns></returns>
    (int, int, bool) CheckAreaForIndex(int xPosMin, int xPosMax, int yPosMin, int yPosMax, int index)
    {
        int xMin, xMax;
        int yMin, yMax;

        //Get minimal values in case the loops goes backwards
        if (xPosMin <= xPosMax)
        {
            xMin = xPosMin;
            xMax = xPosMax;
        }
        else
        {
            xMin = xPosMax;
            xMax = xPosMin;
        }
        if (yPosMin <= yPosMax)
        {
            yMin = yPosMin;
            yMax = yPosMax;
        }
        else
        {
            yMin = yPosMax;
            yMax = yPosMin;
        }

        for (int xPos = xMin; xPos <= xMax; xPos++)
        {
            for (int yPos = yMin; yPos <= yMax; yPos++)
            {
                // Unlike CheckAreaForOtherPaths, this looks for cells that do equal index.
                if (labyrinthLayout[xPos, yPos] == index)
                {
                    return (xPos, yPos, true);
                }
            }
        }
        return (xPosMax, yPosMax, false); //no collision found
    }

    void FillLabyrinthArea(int xPosMin, int xPosMax, int yPosMin, int yPosMax, int index)
    {
        int xMin, xMax;
        int yMin, yMax;

        //Get minimal values in case the loops goes backwards
        if (xPosMin <= xPosMax)
        {
            xMin = xPosMin;
            xMax = xPosMax;
        }
        else
        {
            xMin = xPosMax;
            xMax = xPosMin;
        }
        if (yPosMin <= yPosMax)
        {
            yMin = yPosMin;
            yMax = yPosMax;
        }
        else
        {
            yMin = yPosMax;
            yMax = yPosMin;
        }

        // Both corners are inclusive.
        for (int xPos = xMin; xPos <= xMax; xPos++)
        {
            for (int yPos = yMin; yPos <= yMax; yPos++)
            {
                labyrinthLayout[xPos, yPos] = index;
            }
        }
    }

    void PlaceLabyrinth()
    {
        for (int xPos = 0; xPos < labyrinthWidth; xPos++)
        {
            for (int yPos = 0; yPos < labyrinthHeight; yPos++)
            {
                // Only 0 becomes wall; any other value becomes floor.
                if (labyrinthLayout[xPos, yPos] == 0)
                {
                    // Tiles are parented to this object so ClearOldLabyrinth can remove them by
                    // destroying children.
                    GameObject objInstance = Instantiate(wall, new Vector2(xPos, yPos), Quaternion.identity, transform);
                    objInstance.name = "Wall-" + xPos + "/" + yPos;
                }
                else
                {
                    GameObject objInstance = Instantiate(floor, new Vector2(xPos, yPos), Quaternion.identity, transform);
                    objInstance.name = "Floor-" + xPos + "/" + yPos;
                }
            }
        }
    }

    void PrintLabyrinthLayout()
    {
        for (int i = 0; i < labyrinthWidth; i++)
        {
            string labyrinthPrint = "";
            labyrinthPrint += "(";
            for (int j = 0; j < labyrinthHeight; j++)
            {
                labyrinthPrint += " " + labyrinthLayout[i, j] + ",";
            }
            labyrinthPrint += ")";

            Debug.Log(labyrinthPrint);
        }
    }
}
