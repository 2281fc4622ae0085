/*
 * Exposes a UI object's draw order as its sibling index under its parent; in a Unity canvas later
 * siblings render over earlier ones, so a higher Depth draws in front.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
    public int Depth
    {
        get
        {
            return transform.GetSiblingIndex();
        }
        set
        {
            transform.SetSiblingIndex(value);
        }
    }

    public void BringForward()
    {
        transform.SetSiblingIndex(Depth + 1);
    }

    public void BringBackward()
    {
        transform.SetSiblingIndex(Depth - 1);
    }

    public void MoveFront()
    {
        transform.SetAsLastSibling();
    }

    public void MoveBack()
    {
        transform.SetAsFirstSibling();
    }
}
