/*
 * Copies the main camera's orthographic size onto this object's camera every physics step.
 */
using UnityEngine;

public class NonPixelArtCamUpdater : MonoBehaviour
{
    Camera cam;
    void Awake()
    {
        cam = GetComponent<Camera>();   
        
    }
    private void FixedUpdate()
    {
        // The size is written only when the two values differ.
        if(Camera.main.orthographicSize != cam.orthographicSize)
        {
            cam.orthographicSize = Camera.main.orthographicSize;
        }
    }
}
