/*
 * Singleton holding the top and bottom LineColor references, a bass Animation and a z value.
 */
using UnityEngine;
using MoreMountains.Tools;

public class LineManager : Singleton<LineManager>
{
    public LineColor topLine;
    public LineColor downLine;
    [HideInInspector]
    public Animation BassAnim;

    public float zLine;

    void Start () {
    }
	
	public void ChangeColor (int inputComno) {
    }
}
