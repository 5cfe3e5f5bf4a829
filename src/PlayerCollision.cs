/*
 * While a Player1-tagged collider stays in this trigger, each physics step asks the PlayerManager
 * on the GameManager object to apply damage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PlayerCollision : MonoBehaviour {
	[HideInInspector]
	public PlayerManager pm;

	void Awake(){
		pm = GameObject.Find ("GameManager").GetComponent<PlayerManager>();
		
	}
	void OnTriggerStay2D(Collider2D other){ // Trigger auslösen
		if (other.gameObject.tag == "Player1") { // Wenn trigger player1 berührt				
			pm.TakeDamage(other.gameObject);
		}	
		
	}
}
