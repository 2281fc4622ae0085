/*
 * Pools LineRenderers from this object's children and hands out an inactive one, filled with the
 * given points, on request.
 */
using UnityEngine;
using MoreMountains.Tools;

public class LongPointManager : Singleton<LongPointManager> {
	[HideInInspector]
	public LineRenderer[] myline;
	void Start () {
		myline = new LineRenderer[transform.childCount];
		for (int i = 0; i < myline.Length; i++) {
			myline [i] = transform.GetChild (i).GetComponent<LineRenderer> ();
		}
	}

	public LineRenderer SpawnLongPoint(int pointSize, Vector3[] pointIndex){
		for (int i = 0; i < myline.Length; i++) {
			// The first inactive child is reused; when every child is active the method returns
			// null.
			if (!myline[i].gameObject.activeSelf) {
				myline [i].positionCount = pointSize;
				myline [i].gameObject.SetActive (true);
				// pointIndex must hold at least pointSize entries.
				for (int j = 0; j < pointSize; j++) {
					myline [i].SetPosition (j, pointIndex [j]);
				}
				return myline [i];
			}
		}
		return null;
	}
}
