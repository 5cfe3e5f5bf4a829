/*
 * A trigger that moves a Player1- or Player2-tagged object entering it back to that player's spawn
 * transform and ignores other tags.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour {

    public Transform spawnPlayer1, spawnPlayer2;

    void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag == "Player1") {
			other.gameObject.transform.position = spawnPlayer1.position;
		}
		if (other.gameObject.tag == "Player2") {
			other.gameObject.transform.position = spawnPlayer2.position;
		} 
	}
}
