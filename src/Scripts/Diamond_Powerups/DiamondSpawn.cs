/*
 * Lays out rows × columns diamond copies under the diamonds parent. It starts from a fixed
 * viewport point and steps offset world units right for each column and down for each row, so 2
 * rows of 3 give six diamonds.
 */
using UnityEngine;

public class DiamondSpawn : MonoBehaviour {
    
    /// <summary>
    /// Awake overwrites this, so it holds the most recent instance.
    /// </summary>
    public static DiamondSpawn instance;

    [Tooltip("The parent object of the spawned diamonds")]
    public Transform diamonds;
    [Tooltip("The diamond prefab")]
    public SpriteRenderer diamond;
    [Tooltip("Rectangle size of the diamonds")]
    public int rows;
    [Tooltip("Rectangle size of the diamonds")]
    public int columns;

    Vector3 startPos;
    float originalX;

    const float startX = -0.006f;
    const float startY = 0.9965f;
    const float offset = 0.885f;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        //The start point 
        startPos = Camera.main.ViewportToWorldPoint(new Vector3(startX, startY, 10));
        // The z of 10 sets how far in front of the camera the viewport point lands, and originalX
        // is kept so each row restarts at the same x.
        originalX = startPos.x;

        //Spawn diamonds in a grid manner with set offset
        for (int r = 0; r < rows; r++)
        {
            for (int c = 0; c < columns; c++)
            {
                SpriteRenderer spawnDia = Instantiate(diamond, startPos, Quaternion.identity);
                spawnDia.gameObject.transform.SetParent(diamonds);
                startPos.x += offset;
            }
            //Reset x and shift down by 1 dia size
            startPos.x = originalX;
            startPos.y -= offset;
        }
    }

}
