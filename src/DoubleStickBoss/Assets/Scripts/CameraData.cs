/*
 * Converts the main camera's viewport corners and center to world points in Start and stores the
 * resulting bounds in public fields. Enemies read these fields in their arena and centering
 * checks.
 */
using UnityEngine;

//Get All the Parameters for the scene
public class CameraData : MonoBehaviour
{

    Vector3 viewPort;
    Vector3 bottomLeft;
    Vector3 topRight;
    public Vector3 center;

    public float screenWidth;
    public float screenHeight;
    public float screenMaxX;
    public float screenMinX;
    public float screenMaxY;
    public float screenMinY;
    public float centerX;
    public float centerY;

    // Use this for initialization
    void Start()
    {
        viewPort = Vector3.zero;
        bottomLeft = Camera.main.ViewportToWorldPoint(viewPort);
        viewPort.Set(1, 1, 0);
        topRight = Camera.main.ViewportToWorldPoint(viewPort);
        viewPort.Set(.5f, .5f, 0);
        center = Camera.main.ViewportToWorldPoint(viewPort);
        GetBound();
    }

    void GetBound()
    {
        screenWidth = topRight.x - bottomLeft.x;
        screenHeight = topRight.y - bottomLeft.y;
        screenMaxX = topRight.x;
        screenMinX = bottomLeft.x;
        screenMaxY = topRight.y;
        screenMinY = bottomLeft.y;
        centerX = center.x;
        centerY = center.y;
        // Flattened so that direction vectors from enemies to the center have no z part.
        center.z = 0;

    }

}
