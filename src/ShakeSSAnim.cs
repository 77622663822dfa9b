/*
 * Shakes this GameObject's position with iTween for 0.35 seconds, offsets scaled by rate; rate 2
 * gives x 60, y 80, while PlayMini gives x 14, y 30.
 */
using UnityEngine;

public class ShakeSSAnim : MonoBehaviour {
	public void Play(float rate){
		iTween.ShakePosition (gameObject, iTween.Hash("x", 30f * rate, "y", 40f * rate, "time", .35f));
	}

	public void PlayMini(float rate){
		iTween.ShakePosition (gameObject, iTween.Hash("x", 7f * rate, "y", 15f * rate, "time", .35f));
	}
}
