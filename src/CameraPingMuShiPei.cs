/*
 * Keeps the camera's visible width the same as on a 9:16 screen by rescaling the orthographic size
 * from the real screen aspect once at startup.
 */
using UnityEngine;

public class CameraPingMuShiPei : MonoBehaviour
{
    public Camera mainCamera;

    private void Start()
    {
        float preCameraSize = mainCamera.orthographicSize;
        float preBili = 9.0f/16;
        float preCameraWidth = preCameraSize * 2 * preBili;

        float nowBili = Screen.width / (float)Screen.height;
        float nowCameraWidth = preCameraSize * 2 * nowBili;

        Debug.Log("preCameraWidth:"+ preCameraWidth);
        Debug.Log("nowCameraWidth:"+ nowCameraWidth);
        // This reduces to size × 0.5625 / aspect. For example, size 5 on a 1080×2400 screen
        // (aspect 0.45) gives widths 5.625 and 4.5, so the new size is 6.25.
        mainCamera.orthographicSize = preCameraSize / (nowCameraWidth / preCameraWidth);
    }
}
