/*
 * Runs the main menu by voice. While the first microphone's loudness stays above a threshold, a
 * five-second countdown runs and then loads the race scene, and any drop below the threshold
 * resets it. Every frame it also writes the first two microphone device names into two pairs of
 * labels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

	#region Variables
	private GameObject audioInputObject0;
	private GameObject audioInputObject1;
	private MicrophoneInput micIn0;
	private MicrophoneInput micIn1;
	#endregion Variables

	#region Editor Fields
	public Text timeLeftText;
	public Text micInText0;
	public Text micInText1;
	public Text micInText0White;
	public Text micInText1White;
	public float startThreshold = 0.6f;
	#endregion Editor Fields

	float timeLeft = 5.0f;

	#region Methods
	void Start () {
		// Both MicrophoneInput components are found by object name once here, and Update reads
		// their loudness every frame.
		audioInputObject0 = GameObject.Find ("MicInput0");
		micIn0 = (MicrophoneInput)audioInputObject0.GetComponent ("MicrophoneInput");

		audioInputObject1 = GameObject.Find ("MicInput1");
		micIn1 = (MicrophoneInput)audioInputObject1.GetComponent ("MicrophoneInput");
	}

	void Update () {

		if (SceneManager.GetActiveScene ().name == "MainMenu") {
			if (micIn0.loudness > startThreshold) {

				timeLeftText.enabled = true;
				timeLeft -= Time.deltaTime;
				// Mathf.Round shows 4.6 seconds left as 5.
				timeLeftText.text = "Starting in " + Mathf.Round (timeLeft) + " seconds";
				if (timeLeft <= 0) {
					SceneManager.LoadScene ("Race");
					Debug.Log ("Loading");
				}

			} else {
				// A single quiet frame restarts the full five seconds.
				timeLeft = 5;
				timeLeftText.enabled = false;
			}
		}

		micInText0.text = Microphone.devices [0];
		micInText1.text = Microphone.devices [1];

		micInText0White.text = micInText0.text;
		micInText1White.text = micInText1.text;
	}

	public void QuitGame(){
		Application.Quit ();
	}
	#endregion Methods
}
