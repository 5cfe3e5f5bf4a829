/*
 * Tests the game end to end through Program. Play writes each microphone's WAV file from tone
 * parts, then calls Program.Start, which resets the clock and builds the menu, and loads Race when
 * asked. Each test then steps frames or clicks, and checks positions, texts, fill amounts and the
 * active scene. Frames map to audio time at 0.02 s each, so 50 frames are one second of a file.
 */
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
	/// <summary>
	/// Twenty seconds of silence; it is the default for mic 1 and the input for tests that need no
	/// sound.
	/// </summary>
	static readonly (double seconds, float hz, float gain)[] Quiet = { (20, 0, 0) };

	/// <summary>Writes each mic's WAV from its (seconds, Hz, gain) parts and starts the game in the scene.</summary>
	static void Play(int scene, (double seconds, float hz, float gain)[] mic0, (double seconds, float hz, float gain)[] mic1 = null, string flag = "") {
		// The paths are fixed per index, so each Play call overwrites the files of the previous
		// one.
		var files = new[] { mic0, mic1 ?? Quiet }.Select((parts, i) => {
			var path = Path.Combine(Path.GetTempPath(), $"mic{i}.wav");
			// The file is 22050 Hz mono, and the parts play in sequence, e.g. (2, 440, 0.8) then
			// (0.2, 0, 0) gives two seconds of tone and then 0.2 s of silence.
			WaveFileWriter.CreateWaveFile16(path, new ConcatenatingSampleProvider(parts.Select(p =>
				new SignalGenerator(22050, 1) { Frequency = p.hz, Gain = p.gain }.Take(TimeSpan.FromSeconds(p.seconds)))));
			return path;
		});
		// The flag is appended even when it is empty, so Start always sees two paths followed by a
		// third word.
		Program.Start(files.Append(flag).ToArray());
		// Start always builds MainMenu first; for scene 1, Race replaces it before any frame runs.
		if (scene == 1) Engine.Load(1);
	}

	static Transform At(string name) => GameObject.Find(name).transform;
	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static string Scene => SceneManager.GetActiveScene().name;

	[Fact]
	public void LongShoutOnMic0StartsTheRace() {
		Play(0, new[] { (20.0, 440f, 0.8f) });
		// 240 frames are 4.8 s of shouting and 20 more make 5.2 s, so the scene must switch
		// between these two checks.
		Program.Run("240");
		Assert.Equal("MainMenu", Scene);
		Program.Run("20");
		Assert.Equal("Race", Scene);
	}

	[Fact]
	public void HighPitchInTheObstacleCostsPlayer1OneLifeAndRespawnsIt() {
		Play(1, new[] { (20.0, 200f, 0.8f) }, flag: "--keyboard");
		// Puts Player1 at (10, 0), inside the obstacle trigger at (10, -5), whose height is 12.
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
	}

	[Fact]
	public void EachMicMeasuresLoudnessAndPitchOfItsOwnDevice() {
		Play(0, new[] { (20.0, 440f, 0.8f) }, new[] { (20.0, 880f, 0.4f) });
		Program.Run("50");
		MicrophoneInput mic0 = Get<MicrophoneInput>("MicInput0"), mic1 = Get<MicrophoneInput>("MicInput1");
		// A sine of gain g has a mean absolute value of 2g/π; multiplied by the sensitivity 2 that
		// Mics sets, a gain of 0.8 gives about 1.02.
		Assert.Equal(0.8 * 2 / Math.PI * 2, mic0.loudness, 0.05);
		Assert.Equal(0.4 * 2 / Math.PI * 2, mic1.loudness, 0.05);
		Assert.Equal(440, mic0.frequency, 2.0);
		Assert.Equal(880, mic1.frequency, 2.0);
	}

	[Fact]
	public void MenuShowsBothMicsAndADipResetsTheCountdown() {
		Play(0, new[] { (2.0, 440f, 0.8f), (0.2, 0, 0), (20, 440, 0.8f) });
		Program.Run("1");
		// The labels show the device names, which are the WAV paths passed in order.
		Assert.Equal(new[] { Microphone.devices[0], Microphone.devices[1], Microphone.devices[0], Microphone.devices[1] },
			new[] { "MicInText0", "MicInText1", "MicInText0White", "MicInText1White" }.Select(n => Get<Text>(n).text));
		Program.Run("104");
		Assert.False(Get<Text>("TimeLeftText").enabled);
		Program.Run("200");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal("Starting in 1 seconds", Get<Text>("TimeLeftText").text);
	}

	[Fact]
	public void QuitButtonEndsTheRun() {
		Play(0, Quiet);
		Program.Run("click MenuManager.QuitGame");
		Program.Run("10");
		// The click sets the quit flag, so Run's frame loop stops before its first frame and the
		// clock stays at 0.
		Assert.Equal(0, Time.frameCount);
	}

	[Fact]
	public void MetersShowLoudnessPitchAndBothLoudnesses() {
		Play(0, new[] { (20.0, 440f, 0.8f) }, new[] { (20.0, 220f, 0.4f) });
		Program.Run("10");
		float loudness0 = Get<MicrophoneInput>("MicInput0").loudness, loudness1 = Get<MicrophoneInput>("MicInput1").loudness;
		Assert.Equal(loudness0, Get<Image>("ImageMicInTest0").fillAmount);
		Assert.Equal(loudness0 * 0.75f + loudness1 * 0.75f, Get<Image>("ImageMicInTestBoth").fillAmount);

		Play(1, new[] { (1.0, 440f, 0.8f), (20, 100, 0.05f) });
		Program.Run("45");
		// 45 frames (0.9 s) are still inside the one-second 440 Hz part.
		Assert.Equal(Get<MicrophoneInput>("MicInput0").frequency / 300, Get<Image>("PitchMeter1").fillAmount);
		Program.Run("55");
		// At 2 s the input is a faint 100 Hz tone, yet the meter is expected to keep 440/300 from
		// the loud part.
		Assert.Equal(440f / 300, Get<Image>("PitchMeter1").fillAmount, 0.01);
	}

	[Fact]
	public void VoiceRunsJumpsWhenLoudAndStandsStillWhenQuiet() {
		Play(1, new[] { (1.0, 440f, 0.8f), (20, 0, 0) }, new[] { (20.0, 440f, 0.4f) });
		Program.Run("25");
		// 25 frames are 0.5 s into the loud tone on mic 0, so Player1 is expected to be both
		// running and in the air.
		Assert.True(At("Player1").position.x > 0 && At("Player1").position.y > 0);
		Assert.True(At("Player2").position.x > 0);
		Assert.Equal(-10, At("Player2").position.y);
		Program.Run("125");
		var stopped = At("Player1").position;
		Program.Run("25");
		Assert.Equal(stopped, At("Player1").position);
		Assert.Equal(0, stopped.y);
	}

	[Fact]
	public void KeyboardRunsJumpsAndCrouchSlows() {
		Play(1, Quiet, flag: "--keyboard");
		Program.Run("10 RightArrow");
		// 10 frames of 0.02 s at maxSpeed 10 move 2 units; crouching halves the speed, adding 1
		// unit to reach 3.
		Assert.Equal(2, At("Player1").position.x, 0.001);
		Program.Run("10 RightArrow LeftControl");
		Assert.Equal(3, At("Player1").position.x, 0.001);
		Program.Run("5 Space");
		Assert.True(At("Player1").position.y > 0);
	}

	[Fact]
	public void PlatformsFollowPitchWhenLoudAndReturnWhenQuiet() {
		Play(1, new[] { (1.0, 440f, 0.8f), (1, 50, 0.8f), (20, 0, 0) }, new[] { (1.0, 440f, 0.8f), (20, 0, 0) });
		Program.Run("45");
		// Each platform is expected to be offset from its start by the pitch times a factor: down
		// by 0.05 per Hz, or left by 0.1 per Hz.
		Assert.Equal(5 - Get<MicrophoneInput>("MicInput0").frequency * 0.05f, At("PlatformV").position.y);
		Assert.Equal(30 - Get<MicrophoneInput>("MicInput1").frequency * 0.1f, At("PlatformH").position.x);
		Program.Run("50");
		Assert.True(Get<MicrophoneInput>("MicInput0").loudness > 0.15f);
		Assert.Equal(new Vector3(15, 5, 0), At("PlatformV").position);
		Assert.Equal(new Vector3(30, -5, 0), At("PlatformH").position);
	}

	[Fact]
	public void CameraFollowsPlayer1AlongXOnly() {
		Play(1, new[] { (20.0, 440f, 0.8f) });
		Program.Run("20");
		Assert.True(At("Player1").position.x > 0 && At("Player1").position.y > 0);
		Assert.Equal(At("Player1").position.x, At("Main Camera").position.x);
		Assert.Equal(1, At("Main Camera").position.y);
	}

	[Fact]
	public void DeathZoneSendsEachPlayerBackToItsSpawn() {
		Play(1, Quiet);
		// x 20 is the centre of the DeathZone box, so both players overlap it on the next frame.
		At("Player1").position = new Vector3(20, 0, 0);
		At("Player2").position = new Vector3(20, -10, 0);
		Program.Run("1");
		Assert.Equal(At("SpawnP1").position, At("Player1").position);
		Assert.Equal(At("SpawnP2").position, At("Player2").position);
	}

	[Fact]
	public void FinishShowsOnlyTheWinnersScreenAndEscapeGoesToTheMenu() {
		Play(1, Quiet);
		// Only Player2 is put on the finish box at x 40.
		At("Player2").position = new Vector3(40, -10, 0);
		Program.Run("1");
		Assert.Null(GameObject.Find("WinScreenP1"));
		Assert.NotNull(GameObject.Find("WinScreenP2"));
		Program.Run("1 Escape");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void NoLivesLeftEndsTheRace() {
		foreach (var lives in new[] { (0, 5), (5, 0) }) {
			Play(1, Quiet);
			Program.Run("1");
			(PlayerManager.P1life, PlayerManager.P2life) = lives;
			Program.Run("1");
			Assert.Equal("MainMenu", Scene);
		}
		Engine.Load(1);
		Program.Run("1");
		Assert.Equal("Race", Scene);
	}

	[Fact]
	public void F1RespawnsPlayer1TwoSecondsLater() {
		Play(1, Quiet);
		Program.Run("1 F1");
		At("Player1").position = new Vector3(5, 0, 0);
		// F1 was held on frame 0; after 96 frames the clock reads 1.92 s, and 10 more frames bring
		// it to 2.12 s.
		Program.Run("95");
		Assert.Null(GameObject.Find("Player1(Clone)"));
		Program.Run("10");
		Assert.Equal(At("SpawnP1").position, At("Player1(Clone)").position);
		Assert.Null(GameObject.Find("Player1"));
		// The camera is expected to stay at x 0, even though the removed Player1 was moved to x 5.
		Assert.Equal(0, At("Main Camera").position.x);
	}

	[Fact]
	public void KillPlayerRemovesIt() {
		Play(1, Quiet);
		// Passes 1 as KillPlayer's int argument; only Player1 is expected to disappear.
		Program.Run("click PlayerManager.KillPlayer 1");
		Assert.Null(GameObject.Find("Player1"));
		Assert.NotNull(GameObject.Find("Player2"));
	}
}
