/*
 * Caches the LineRenderer and its material on Awake so other scripts can recolor the line.
 */
using Evvezo.Utils;
using UnityEngine;

public class LineColor : MonoBehaviour 
{
    #region Material Line
    [HideInInspector]
    public Material mar;
	#endregion Material Line

	#region Line
	[HideInInspector]
    public LineRenderer line;
	public LineManager beat;
	#endregion Line

	void Awake () {
        line = GetComponent<LineRenderer>();
		mar = line.material;
	}

}
