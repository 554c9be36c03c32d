/*
 * Sets a sprite's sorting order from its world height, also in edit mode, so lower sprites are
 * drawn in front.
 */
using UnityEngine;


[ExecuteAlways]
public class SpriteLayerUpdate : MonoBehaviour
{
    private Vector2 lastPos = Vector2.positiveInfinity;
    private SpriteRenderer rend;

    private float offset;
    private void Awake()
    {
        rend = GetComponent<SpriteRenderer>();

        // The sprite's bottom edge in local units, so sorting goes by the feet rather than the
        // pivot.
        offset = rend.sprite.bounds.min.y;
    }
    private void Update()
    {
        // lastPos starts at infinity, so the order is computed on the first update and afterwards
        // only when the object moves.
        if(lastPos != new Vector2(transform.position.x, transform.position.y))
        {
            // With y = 2 and offset = -0.5, the order is floor(-1.5 × 10) = -15; one unit lower
            // gives -5, which is drawn in front.
            rend.sortingOrder = Mathf.FloorToInt(-(transform.position.y + offset) * 10);
            
            lastPos = transform.position;
        }
    }
}
