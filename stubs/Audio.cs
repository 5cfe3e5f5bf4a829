// Stands in for Unity's microphone and audio source: each device is a WAV file, heard from the start of the run along the game's clock.
using System.Collections.Generic;
using System.Numerics;
using MathNet.Numerics;
using MathNet.Numerics.IntegralTransforms;
using NAudio.Wave;

namespace UnityEngine {
	public enum FFTWindow { BlackmanHarris }

	public class AudioClip {
		public float[] data;
		public int frequency;
	}

	public static class Microphone {
		public static string[] devices = new string[0];
		static Dictionary<string, AudioClip> clips = new();

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) {
			using var reader = new WaveFileReader(deviceName);
			int channels = reader.WaveFormat.Channels;
			var all = new float[reader.SampleCount * channels];
			reader.ToSampleProvider().Read(all, 0, all.Length);
			var clip = new AudioClip { data = new float[reader.SampleCount], frequency = reader.WaveFormat.SampleRate };
			for (int i = 0; i < clip.data.Length; i++) clip.data[i] = all[i * channels];
			return clips[deviceName] = clip;
		}

		public static int GetPosition(string deviceName) =>
			clips.TryGetValue(deviceName, out var clip) ? (int)(Time.time * clip.frequency) + 1 : 0;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		bool playing;
		static double[] weights;

		public void Play() => playing = true;

		/// <summary>The last n samples heard by now, silence before the start and after the end of the file.</summary>
		float[] Heard(int n) {
			var heard = new float[n];
			if (!playing || clip == null) return heard;
			int end = (int)(Time.time * clip.frequency);
			for (int i = 0, j = end - n; i < n; i++, j++)
				if (j >= 0 && j < clip.data.Length) heard[i] = clip.data[j];
			return heard;
		}

		public void GetOutputData(float[] data, int channel) => Heard(data.Length).CopyTo(data, 0);

		/// <summary>Magnitudes of a windowed FFT of the last 2 x samples.Length samples; bin i is i x rate / (2 x samples.Length) Hz.</summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) {
			int n = samples.Length * 2;
			var heard = Heard(n);
			if (weights?.Length != n) weights = Window.BlackmanHarris(n);
			var x = new Complex[n];
			for (int i = 0; i < n; i++) x[i] = heard[i] * weights[i];
			Fourier.Forward(x, FourierOptions.NoScaling);
			for (int i = 0; i < samples.Length; i++) samples[i] = (float)(x[i].Magnitude / samples.Length);
		}
	}
}
