using UnityEngine;

public class MoveCam : MonoBehaviour
{
    public GameObject player;

    Vector3 mousePos = Vector3.zero;
    Vector3 oldMousePos = Vector3.zero;

    Camera cam;

    private void Start()
    {
        cam = GetComponent<Camera>();
    }

    void Update()
    {
        #region Move Cam
        if (Input.GetMouseButtonDown(1))
        {
            mousePos = Input.mousePosition;

            // Dividing both axes by the monitor height gives fractions of the screen's height, so
            // drag speed is the same at any resolution.
            mousePos.x /= Screen.currentResolution.height;
            mousePos.y /= Screen.currentResolution.height;

            oldMousePos = mousePos;
        }
        else if (Input.GetMouseButton(1))
        {

            oldMousePos = mousePos;
            mousePos = Input.mousePosition;

            mousePos.x /= Screen.currentResolution.height;
            mousePos.y /= Screen.currentResolution.height;

            // Moving by the reverse of the mouse motion makes the view follow the cursor; the view
            // is 2 * orthographicSize world units high, so the pan keeps pace at any zoom.
            transform.position += (oldMousePos - mousePos) * (2 * cam.orthographicSize);
        }
        #endregion

        #region Zoom Cam
        if (Input.mouseScrollDelta.y != 0)
        {
            cam.orthographicSize += Input.mouseScrollDelta.y;
            // Keeps orthographicSize between 1 and 1000 so the view is never inverted or empty.
            cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, 1, 1000);
        }
        #endregion
    }
}
