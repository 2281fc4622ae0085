/*
 * Stretches a sliced sprite across the view width minus padding at Awake and moves it to the
 * padded left edge.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class WorldUIFullHorizontal : MonoBehaviour
{
    [SerializeField]
    private float leftPaddingX;
    [SerializeField]
    private float rightPaddingX;

    private void Awake()
    {
        var sprite = gameObject.GetComponent<SpriteRenderer>();
        sprite.drawMode = SpriteDrawMode.Sliced;
        // Divides by localScale.x because sprite.size is in local units, so width 10, paddings 1
        // and 1, and scale 2 give a size of 4.
        float tiledSize = (WorldScreenUtil.Width() - leftPaddingX - rightPaddingX) / this.transform.localScale.x;
        sprite.size = new Vector2(tiledSize, sprite.size.y);
        this.transform.position = new Vector2(WorldScreenUtil.Left().x + leftPaddingX, this.transform.position.y);
    }
}
