// Stand-in for Unity's input and platform (Input, Screen, Application, ScreenCapture), not the
// engine: the host sets the input for each frame, and a screenshot is a blank image.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        // Set by the host before a frame; the Down sets and the wheel are cleared when it ends
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        public static readonly HashSet<int> mouseButtonsHeld = new HashSet<int>();
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetMouseButton(int button) => mouseButtonsHeld.Contains(button);
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void EndFrame()
        {
            mouseButtonsDown.Clear();
            keysDown.Clear();
            mouseScrollDelta = new Vector2(0, 0);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        // The monitor
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
    }

    public static class Application
    {
        public static event Action quitting;

        // Only tells the host, which ends the program
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class ScreenCapture
    {
        // Nothing is rendered, so the picture is blank, at the size of the screen
        public static void CaptureScreenshot(string filename)
        {
            Resolution screen = Screen.currentResolution;
            using FileStream file = File.Create(filename);
            PngBuilder.Create(screen.width, screen.height, false).Save(file);
        }
    }
}
