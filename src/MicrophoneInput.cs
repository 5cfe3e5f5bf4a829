/*
 * Plays a microphone through this object's AudioSource and each frame turns the output into a
 * loudness and a dominant frequency in public fields that other components read. The tag chooses
 * the device: Player1 records device 0, Player2 records device 1, and any other tag records
 * nothing.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]

public class MicrophoneInput : MonoBehaviour {

	public float sensitivity = 0.5f;
	public float loudness = 0;
	public float frequency = 0;
	public float samplerate = 11024;

	public AudioSource audioSource;

	void Start () {
		audioSource = this.GetComponent<AudioSource>();

		foreach (string device in Microphone.devices) {
			Debug.Log (device);
		}

		if (this.tag == "Player1") { 
			StartRecording (0);
		}

		if (this.tag == "Player2") { 
			StartRecording (1);
		}
	}

	void Update () {

		
		loudness = GetAveragedVolume () * sensitivity;
		frequency = GetFundamentalFrequency ();
		
	}

	public float GetAveragedVolume()
	{
		float[] data = new float[256];
		float sum = 0;
		// Loudness is the mean absolute amplitude of the latest 256 output samples, scaled by
		// sensitivity, so silence gives 0.
		audioSource.GetOutputData (data, 0);
		foreach(float s in data)
		{
			sum += Mathf.Abs (s);
		}
		return (sum / data.Length);
	}

	public float GetFundamentalFrequency()
	{
		float[] samples = new float[8192];

		audioSource.GetSpectrumData (samples, 0, FFTWindow.BlackmanHarris);

		float maxSample = 0.0f;
		int maxBin = 0;

		// The loop starts at bin 1, skipping bin 0. Ties keep the lower bin, and silence leaves maxBin
		// at 0, which returns 0 Hz.
		for (int j = 1; j < samples.Length; j++)
		{
			if (maxSample < samples[j])
			{
				maxSample = samples[j];
				maxBin = j;
			}
		}

		// This turns the bin into Hz: with samplerate 11024 over 8192 bins, peak bin 100 gives 100
		// * 11024 / 8192 ≈ 134.6 Hz.
		return maxBin * samplerate / samples.Length;
	}

	void StartRecording(int micNr){
		if (Microphone.devices.Length <= micNr) {
			Debug.LogError ("No Recording!");
			return;
		}

		audioSource.clip = Microphone.Start (Microphone.devices [micNr], true, 10, 44100);
		audioSource.loop = true; 
		// The loop spins until the device has written samples, so playback starts on recorded
		// data.
		while (!(Microphone.GetPosition (Microphone.devices [micNr]) > 0)) {
		
		}
		audioSource.Play ();
	}
	
}
