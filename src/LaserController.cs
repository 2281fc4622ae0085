/*
 * Disables this laser once the player's x exceeds its own by over 100.
 */
using Evvezo.Utils;
using UnityEngine;

public class LaserController : MonoBehaviour {

	void Update () {
		if (SingletonMono<PlayerController>.Instance.transform.position.x - this.transform.position.x > 100) {
			this.gameObject.SetActive (false);
		}
	}
    
}
