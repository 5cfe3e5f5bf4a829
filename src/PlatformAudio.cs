/*
 * Moves a platform away from its start by the pitch from a linked microphone, down if vertical and
 * left otherwise, and snaps it back whenever the voice is too quiet.
 */
using UnityEngine;

public class PlatformAudio : MonoBehaviour {

	public GameObject audioInputObject;

	private MicrophoneInput micIn;

	public bool vertical;
	private Vector3 startPosV;
	private Vector3 startPosH;

	private Vector3 endPos;

	private Vector3 posV;
	private Vector3 posH;

	void Start () {
		startPosV = this.transform.position;
		startPosH = this.transform.position;

		micIn = (MicrophoneInput)audioInputObject.GetComponent ("MicrophoneInput");
	}
	
	// Update is called once per frame
	void Update () {
		
		if (vertical) {
			posV = startPosV;

			if (micIn.loudness > 0.15f && micIn.frequency > 80f) {
				float move = startPosV.y;
				// At 200 Hz a vertical platform drops 10 units, and a horizontal one, using 0.1,
				// shifts 20 units left.
				move -= micIn.frequency * 0.05f;

				posV = new Vector3 (startPosV.x, move, startPosV.z);
			}

			this.transform.position = posV;
		} else {
			posH = startPosH;

			if (micIn.loudness > 0.15f) {
				float move = startPosH.x;
				move -= micIn.frequency * 0.1f;

				posH = new Vector3 (move, startPosH.y, startPosH.z);
			}

			this.transform.position = posH;
		}
	}
}
