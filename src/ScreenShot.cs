/*
 * Quits on Escape and, on request, saves a timestamped PNG screenshot.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void TakeScreenshot()
    {
        // Copies the main camera's zoom so this camera's view is the same height.
        GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;

        ScreenCapture.CaptureScreenshot("../Screenshots/DungeonLayout" + System.DateTime.Now.ToString(" dd-MM-yyyy HH-mm-ss") + ".png");
    }
}
