/*
 * The Start and Update hooks are empty, so this component does nothing.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	void Start () {
		
	}
	

	void Update () {
		
	}
}
