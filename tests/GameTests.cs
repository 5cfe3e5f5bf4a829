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

	[Fact]
	public void HighPitchInTheObstacleCostsPlayer1OneLifeAndRespawnsIt() {
		PlayerManager.P1life = PlayerManager.P2life = 5;
		Play(1, new[] { (20.0, 200f, 0.8f) }, flag: "--keyboard");
		At("Player1").position = At("Obstacle").position + new Vector3(0, 5, 0);
		Program.Run("50");
		Assert.Equal(5, PlayerManager.P1life);

		Play(1, new[] { (20.0, 1000f, 0.8f) }, flag: "--keyboard");
		At("Player1").position = At("Obstacle").position + new Vector3(0, 5, 0);
		Program.Run("245");
		Assert.Equal(4, PlayerManager.P1life);
		Assert.Null(GameObject.Find("Player1(Clone)"));
		Program.Run("15");
		Assert.Equal(At("SpawnP1").position, At("Player1(Clone)").position);
		PlayerManager.P1life = 5;
	}

}
