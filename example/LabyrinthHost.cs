// Does the host's part of a Unity scene: builds the scene in code, wires the scripts' fields, and
// turns typed actions into input and frames of the player loop.
using System;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LabyrinthHost
{
    public Camera mainCamera;
    public Camera screenshotCamera;
    public LabyrinthScript labyrinth;
    public bool quit;

    public static LabyrinthHost BuildScene()
    {
        // Input, the player loop's behaviour list and Camera.main are static, so every host must
        // clear what an earlier scene left in them before it adds its own objects.
        PlayerLoop.NewScene();
        LabyrinthHost host = new LabyrinthHost();

        host.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
        host.mainCamera.gameObject.AddComponent<MoveCam>();
        // NewScene sets Camera.main to null, so it is set again by hand.
        Camera.main = host.mainCamera;

        host.screenshotCamera = new GameObject("Screenshot Camera").AddComponent<Camera>();
        host.screenshotCamera.gameObject.AddComponent<ScreenShot>();

        LabyrinthScript labyrinth = new GameObject("Labyrinth").AddComponent<LabyrinthScript>();
        labyrinth.wall = new GameObject("Wall");
        labyrinth.floor = new GameObject("Floor");
        labyrinth.labWidth = new TMP_InputField();
        labyrinth.labHeight = new TMP_InputField();
        // The slider clamps what Generate writes into it, so a PATHS of 0 becomes 1 and 15 becomes
        // 10, unless minValue or maxValue is changed first.
        labyrinth.pathsCount = new Slider { minValue = 1, maxValue = 10 };
        labyrinth.roomNum = new TMP_InputField();
        labyrinth.sizeMin = new TMP_InputField();
        labyrinth.sizeMax = new TMP_InputField();
        host.labyrinth = labyrinth;

        // Application.Quit raises this event, and Main's read loop stops once quit is true.
        Application.quitting += () => host.quit = true;
        return host;
    }

    // Runs one action and gives what it prints; an exception is printed as the engine logs it
    public string Run(string line)
    {
        // A blank or empty line gives no words, so FirstOrDefault returns null and the default
        // branch prints the list of actions.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "generate":
                    return Generate(words);
                case "drag":
                    // Button 1 is pressed and held at the start point for one frame, then the
                    // cursor moves to the end point for a second frame. EndFrame clears only the
                    // Down set, so the held button is released here by hand. Missing or bad
                    // numbers throw, and the catch prints the exception.
                    Input.mousePosition = new Vector3(int.Parse(words[1]), int.Parse(words[2]), 0);
                    Input.mouseButtonsDown.Add(1);
                    Input.mouseButtonsHeld.Add(1);
                    PlayerLoop.RunFrame();
                    Input.mousePosition = new Vector3(int.Parse(words[3]), int.Parse(words[4]), 0);
                    PlayerLoop.RunFrame();
                    Input.mouseButtonsHeld.Remove(1);
                    return "camera at " + Describe(mainCamera.transform.position);
                case "scroll":
                    // EndFrame resets the wheel delta, so it acts for this one frame only.
                    Input.mouseScrollDelta = new Vector2(0, float.Parse(words[1]));
                    PlayerLoop.RunFrame();
                    return "camera size " + mainCamera.orthographicSize;
                case "screenshot":
                    screenshotCamera.GetComponent<ScreenShot>().TakeScreenshot();
                    PlayerLoop.RunFrame();
                    // The path is relative to the current directory. A missing folder or no PNG
                    // throws, and that is printed.
                    return new DirectoryInfo("../Screenshots").GetFiles("*.png").OrderBy(file => file.LastWriteTimeUtc).Last().Name;
                case "escape":
                    Input.keysDown.Add(KeyCode.Escape);
                    PlayerLoop.RunFrame();
                    return quit ? "quit" : "still running";
                default:
                    return "actions: generate W H PATHS ROOMS MIN MAX, drag X1 Y1 X2 Y2, scroll D, screenshot, escape";
            }
        }
        catch (Exception exception)
        {
            return exception.ToString();
        }
    }

    string Generate(string[] words)
    {
        // A missing word gives an empty field text instead of an index error.
        string Word(int index) => index < words.Length ? words[index] : "";

        labyrinth.labWidth.text = Word(1);
        labyrinth.labHeight.text = Word(2);
        // If PATHS does not parse, the slider keeps its earlier value.
        if (float.TryParse(Word(3), out float paths))
        {
            labyrinth.pathsCount.value = paths;
        }
        labyrinth.roomNum.text = Word(4);
        labyrinth.sizeMin.text = Word(5);
        labyrinth.sizeMax.text = Word(6);
        labyrinth.GenerateLabyrinth();
        // Tiles passed to Object.Destroy stay children until a frame ends, so reading them before
        // this frame would count the old tiles too.
        PlayerLoop.RunFrame();

        // The rows are read back from the tiles, top row first
        Transform[] tiles = labyrinth.transform.Cast<Transform>().ToArray();
        // For tiles at x 0 to 24 this gives 25. With no tiles, DefaultIfEmpty makes the width and
        // height 0, and the text is empty.
        int width = tiles.Select(tile => (int)tile.position.x + 1).DefaultIfEmpty().Max();
        int height = tiles.Select(tile => (int)tile.position.y + 1).DefaultIfEmpty().Max();
        // A cell with no tile stays '\0'. If two tiles share a cell, the later one wins.
        char[,] cells = new char[width, height];
        foreach (Transform tile in tiles)
        {
            cells[(int)tile.position.x, (int)tile.position.y] = tile.gameObject.name.StartsWith("Wall-") ? '#' : '.';
        }
        StringBuilder text = new StringBuilder();
        // Rows are printed from y = height - 1 down to 0, so with height 3 the order is 2, 1, 0.
        for (int y = height - 1; y >= 0; y--)
        {
            for (int x = 0; x < width; x++)
            {
                text.Append(cells[x, y]);
            }
            text.AppendLine();
        }
        return text + "camera at " + Describe(mainCamera.transform.position) + ", size " + mainCamera.orthographicSize;
    }

    static string Describe(Vector3 position)
    {
        return "(" + position.x + ", " + position.y + ", " + position.z + ")";
    }
}
