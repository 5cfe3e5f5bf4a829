using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests {
	static readonly (double seconds, float hz, float gain)[] Quiet = { (20, 0, 0) };

	/// <summary>Writes each mic's WAV from its (seconds, Hz, gain) parts and starts the game in the scene.</summary>
	static void Play(int scene, (double seconds, float hz, float gain)[] mic0, (double seconds, float hz, float gain)[] mic1 = null, string flag = "") {
		var files = new[] { mic0, mic1 ?? Quiet }.Select((parts, i) => {
			var path = Path.Combine(Path.GetTempPath(), $"mic{i}.wav");
			WaveFileWriter.CreateWaveFile16(path, new ConcatenatingSampleProvider(parts.Select(p =>
				new SignalGenerator(22050, 1) { Frequency = p.hz, Gain = p.gain }.Take(TimeSpan.FromSeconds(p.seconds)))));
			return path;
		});
		Program.Start(files.Append(flag).ToArray());
		if (scene == 1) Engine.Load(1);
	}

	static Transform At(string name) => GameObject.Find(name).transform;
	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static string Scene => SceneManager.GetActiveScene().name;

	[Fact]
	public void LongShoutOnMic0StartsTheRace() {
		Play(0, new[] { (20.0, 440f, 0.8f) });
		Program.Run("240");
		Assert.Equal("MainMenu", Scene);
		Program.Run("20");
		Assert.Equal("Race", Scene);
	}

}
