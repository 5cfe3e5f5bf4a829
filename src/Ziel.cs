/*
 * Shows the win image for whichever tagged player enters this trigger, and loads the scene at
 * build index 0 whenever Escape is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Ziel : MonoBehaviour {

    public Image player1WinScreen;
    public Image player2WinScreen;

    void OnTriggerEnter2D(Collider2D other){
        if(other.gameObject.tag == "Player1"){
            player1WinScreen.gameObject.SetActive(true);
        }
        if(other.gameObject.tag == "Player2"){
            player2WinScreen.gameObject.SetActive(true);
        }
    }

    void Update(){

        if(Input.GetKeyDown(KeyCode.Escape)){
            SceneManager.LoadScene(0);
        }
    }
}
