using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour {
	#region Fields
	public GameObject p1LifeUI;
	public GameObject p2LifeUI;
	/// <summary>
	/// These are static, so the counts are shared by every PlayerManager; each race starts them at 5.
	/// </summary>
	public static int P1life=5, P2life=5;

	public GameObject Player1;
	public GameObject Player2;

	public GameObject SpawnP1;
	public GameObject SpawnP2;

	public bool p1Damage;
	public bool p2Damage;

	public MicrophoneInput microScript1;
	public MicrophoneInput microScript2;

	public GameObject gm;
	#endregion Fields

	#region Methods
	void Start () {
		P1life = P2life = 5;
	}
	

	void Update () {

		// Refetches by name once a stored player has been destroyed and compares equal to null.
		FindPlayer ();

		// When either player runs out of lives, the race ends and the game returns to the menu.
		if (P1life <= 0 || P2life <= 0) {
			SceneManager.LoadScene ("MainMenu");
		}

		// F1 respawns player 1 after 2 seconds.
		if (Input.GetKeyDown (KeyCode.F1)) {
			StartCoroutine (SpawnPlayer (1, 2));
		}
		
	}

	public void KillPlayer(int player){
		if (player == 1) {
			Destroy (Player1);
		} else if (player == 2) {
			Destroy (Player2);
		}
	}

	public void FindPlayer (){
		if (Player1 == null)
			Player1 = GameObject.Find ("Player1");
		if (Player2 == null)
			Player2 = GameObject.Find ("Player2");
	}

	/// <summary>
	/// Clones the current player object at its spawn point after the delay and destroys the original.
	/// That reference must still be live when the wait ends.
	/// </summary>
	public IEnumerator SpawnPlayer (int player, float delay){

		Debug.Log ("Spawning");
		yield return new WaitForSeconds (delay);
		GameObject old = player == 1 ? Player1 : Player2;

		if (player == 1) {
			Player1 = Instantiate(Player1, SpawnP1.transform.position, Quaternion.identity);
			FindObjectOfType<CameraManager> ().target = Player1.transform;
		} else if (player==2) {
			Player2 = Instantiate(Player2, SpawnP2.transform.position, Quaternion.identity);
		}

		Destroy (old);
		Debug.Log ("Player " + player + " spawned");
		
	}

	public void TakeDamage(GameObject player){

		// A hit counts only while p1Damage is set and a fresh pitch reading exceeds 500 Hz.
		// Clearing the flag limits it to one hit per arming, with a 5-second respawn.
		if (player.tag == "Player1" && p1Damage==true && microScript1.GetFundamentalFrequency () > 500) {
			StartCoroutine (gm.GetComponent<PlayerManager>().SpawnPlayer (1, 5));
			P1life--;
			p1Damage = false;
			Debug.Log (P1life);
		}

		// Same rule for player 2, with a 2-second respawn.
		if (player.tag == "Player2" && p2Damage==true && microScript2.GetFundamentalFrequency () > 500) {
			StartCoroutine (gm.GetComponent<PlayerManager> ().SpawnPlayer (2, 2));
			P2life--;
			p2Damage = false;
			Debug.Log (P2life);
		}
	}
	#endregion Methods
}
