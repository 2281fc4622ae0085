/*
 * Switches a configurable set of scene objects on or off together, and TransitionController calls
 * ShowCamera when showing its overlay.
 */
using UnityEngine;
using DG.Tweening;

public class BackgroundAnimation : MonoBehaviour {
    public GameObject[] listShow;

    void Start () {
		
	}

    // Update is called once per frame
    void Update () { }

    public void HideCamera () {
        // Null entries in listShow are skipped, so empty slots are allowed.
        for (int i = 0; i < listShow.Length; i++) {
            if (listShow[i] != null) {
                listShow[i].SetActive (false);
            }
        }
    }

    public void ShowCamera () {
        for (int i = 0; i < listShow.Length; i++) {
            if (listShow[i] != null) {
                listShow[i].SetActive (true);
            }
        }
    }
}
