/*
 * Fills a UI image from the two microphones found by object name. The tag and object name choose
 * the source: the test images show one player's loudness, other player images show pitch, and
 * untagged images show both players' loudness combined.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Screamometer : MonoBehaviour {

	public Image imageFill;
	private GameObject audioInputObject0;
	private GameObject audioInputObject1;

	private MicrophoneInput micIn0;
	private MicrophoneInput micIn1;

	// Use this for initialization
	void Start () {

		imageFill = this.GetComponent<Image>();

		audioInputObject0 = GameObject.Find ("MicInput0");
		micIn0 = (MicrophoneInput)audioInputObject0.GetComponent ("MicrophoneInput");

		audioInputObject1 = GameObject.Find ("MicInput1");
		micIn1 = (MicrophoneInput)audioInputObject1.GetComponent ("MicrophoneInput");
	}
	
	// Update is called once per frame
	void Update () {
		if (this.tag == "UI_Player1") {
			if (this.gameObject.name == "ImageMicInTest0") {
				imageFill.fillAmount = micIn0.loudness;
			} else {
				if (micIn0.loudness > 0.15f) {
					// Pitch is scaled so that 300 Hz fills the bar, and quiet input leaves the
					// last fill in place.
					imageFill.fillAmount = micIn0.frequency / 300;
				}
			}
		} else if (this.tag == "UI_Player2") {
			if (this.gameObject.name == "ImageMicInTest1") {
				imageFill.fillAmount = micIn1.loudness;
			} else {
				if (micIn1.loudness > 0.15f) {
					imageFill.fillAmount = micIn1.frequency / 300;
				}
			}
		} else {
			// Each loudness is weighted 0.75, so two inputs at 0.5 fill the bar to 0.75.
			imageFill.fillAmount = (micIn0.loudness*0.75f) + (micIn1.loudness*0.75f);
		}
	}
}
