/*
 * Places this object once, at Awake, at a fraction of the camera view plus a fixed offset.
 */
using UnityEngine;

public class WorldUIAnchor : MonoBehaviour {
    [SerializeField]
    private Vector2 vecWorldAnchorPoint;
    [SerializeField]
    private Vector2 vecPosition;

    private void Awake() {
        float correctOffsetX = WorldScreenUtil.Width() * vecWorldAnchorPoint.x;
        float correctOffsetY = WorldScreenUtil.Height() * vecWorldAnchorPoint.y;
        // Anchor 0 is the left edge and 0.5 the centre, so with width 10, x 0.5 gives 5 - 5 = 0,
        // and then vecPosition.x is added.
        float correctOffsetVectorX = correctOffsetX - (WorldScreenUtil.Width() / 2) + vecPosition.x;
        float correctOffsetVectorY = correctOffsetY - (WorldScreenUtil.Height() / 2) + vecPosition.y;
        this.transform.position = new Vector2(correctOffsetVectorX, correctOffsetVectorY);
    }
}
