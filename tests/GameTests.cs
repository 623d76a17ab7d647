/*
 * Drives the example game through the host as a player would, with Host.Load, Host.Command and
 * Scene.RunFrame, and checks the scripts' state after each step. Every test begins with Host.Load,
 * which clears the shared scene, so the tests must run one at a time. RunUntil steps frames until
 * a condition holds or a time limit passes. Watch builds on it to record each change of a value,
 * and NextItem to stop at the next item taken. The last class checks the sprite animators and the
 * delayed, fading start of music.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each job through the example's scene and the host's input: clicks, taps and frames.
public class GameTests
{
	static PlayerAnimator Player => PlayerAnimator.Instance;
	static StageManager Stage => StageManager.Instance;
	static AudioSource Music => AudioManager.Instance.audioSourcePrefab1;
	static string Window => GameManager.Instance.windows.Single(w => w.activeInHierarchy).name;
	static float X => Player.transform.position.x;

	/// <summary>
	/// Checks done before each frame, so a condition that already holds runs no frame. limit counts
	/// game seconds from the call: the default 20 is about 1000 frames.
	/// </summary>
	static void RunUntil(Func<bool> done, float limit = 20)
	{
		for (float t = 0; !done(); t += Host.Frame)
		{
			Assert.True(t < limit, "timed out");
			Scene.RunFrame(Host.Frame);
		}
	}

	// The values that read gives over the seconds, each change once.
	static List<string> Watch(float seconds, Func<string> read)
	{
		List<string> seen = new List<string> { read() };
		RunUntil(() =>
		{
			if (seen.Last() != read()) seen.Add(read());
			// seconds is a Time.time to stop at, not a length, so callers pass Time.time + 0.5.
			return Time.time >= seconds;
		}, seconds);
		return seen;
	}

	// Runs to the next item taken, and gives its name with the heat that changed in that frame.
	static (string, float) NextItem()
	{
		int left = Host.ItemsLeft;
		float heat = 0;
		RunUntil(() =>
		{
			if (Host.ItemsLeft < left) return true;
			// Heat is stored on each frame before the take, so the result is the change over the
			// one frame of the take, drain included. Geiser's 20 shows as 19.5 to 20.
			heat = Player.heat;
			return false;
		});
		// The last inactive entry other than the house copy is taken to be the item just picked
		// up.
		return (Stage.itemsInGame.Last(i => !i.activeInHierarchy && i.name != "casa(Clone)").name, Player.heat - heat);
	}

	[Fact]
	public void TheStageIsBuilt()
	{
		Host.Load();
		// A box 540 wide centred at 270 covers x 0 to 540 for the one ground object on layer 9.
		GameObject ground = Scene.objects.Single(g => g.layer == 9);
		BoxCollider2D box = ground.GetComponent<BoxCollider2D>();
		Assert.Equal((270f, 540f), (box.center.x, box.size.x));
		Assert.Single(Scene.objects, g => g.GetComponent<BoxCollider2D>() != null && g.layer == 11);
		Assert.All(Stage.itemsInGame, i => Assert.EndsWith("(Clone)", i.name));
		// The stage's fireAnimator belongs to the bonfire copy, not to the prefab that Load made.
		Assert.Same(Stage.itemsInGame[0].GetComponent<FireAnimator>(), Stage.fireAnimator);
	}

	[Fact]
	public void TheStartScreenWaitsWithTheBonfireBurning()
	{
		Host.Load();
		Assert.Equal(("Window - Start", "intro", true, true), (Window, Music.clip.name, Music.loop, Music.isPlaying));
		List<string> fire = Watch(1, () => Host.Shown(Stage.fireAnimator.gameObject));
		Assert.Equal(new[] { "fire1", "fire2", "fire0", "fire1" }, fire.Take(4));
		Assert.Equal((PlayerAnimator.PlayerState.WaitingToRun, 100f), (Player.playerState, Player.heat));
		Assert.Equal(new Vector3(11, 1, 0).ToString(), Player.transform.position.ToString());
	}

	[Fact]
	public void StartRunsTheRunnerAndPutsOutTheBonfire()
	{
		Host.Load();
		Host.Command("click Button - Start");
		Assert.Equal(("Window - InGame", "ingame", true), (Window, Music.clip.name, Music.loop));
		Assert.Equal(new[] { "fire3", "fire4", "fire5" }, Watch(2, () => Host.Shown(Stage.fireAnimator.gameObject)));
		Assert.Equal(FireAnimator.FireState.Down, Stage.fireAnimator.firestate);
		// Two seconds of running from x 11 end between 20 and 21, with the camera on the runner's
		// x.
		Assert.InRange(X, 20, 21);
		Assert.Equal(X, Player.cameraGame.transform.position.x);
	}

	[Fact]
	public void ATapJumpsOnlyFromTheGroundDuringTheRun()
	{
		Host.Load();
		Host.Command("tap");
		Host.Command("run 0.5");
		Assert.Equal(1, Player.transform.position.y, 3);
		Host.Command("click Button - Start");
		Host.Command("run 1.2");
		Host.Command("tap");
		Host.Command("run 0.2");
		Assert.Equal((PlayerAnimator.PlayerRunningState.Jumping, "run1"), (Player.playerRunningState, Host.Shown(Player.gameObject)));
		// jumpForce 400 over one 0.02 s frame gives about 8 units a second upward, so 0.2 s later
		// y is near 2.4.
		Assert.True(Player.transform.position.y > 2);
		Host.Command("tap");
		RunUntil(() => Player.playerRunningState == PlayerAnimator.PlayerRunningState.Ground0, 1.6f);
		Assert.Equal(1, Player.transform.position.y, 3);
		float x = X;
		Assert.True(Watch(Time.time + 0.5f, () => Host.Shown(Player.gameObject)).Count > 2);
		Assert.True(X > x + 2);
	}

	[Fact]
	public void HeatDrainsToTheGameOver()
	{
		Host.Load();
		Host.Command("click Button - Start");
		Host.Command("run 0.02");
		List<int> bands = new List<int>();
		RunUntil(() =>
		{
			if (Player.playerState != PlayerAnimator.PlayerState.Running) return true;
			// The slider shows heat as a fraction: heat 45 gives 0.45.
			Assert.Equal(Player.heat / 100, Player.slider.value);
			// Eighteen run sprites in bands of six: run0 to run5 give band 0, run6 to run11 band 1
			// and run12 to run17 band 2.
			int band = int.Parse(Host.Shown(Player.gameObject).Substring(3)) / 6;
			if (bands.LastOrDefault(-1) != band) bands.Add(band);
			// Below losingSpeedHeatTreshold the runner slows down.
			if (bands.Last() == 2) Assert.True(Player.heat < 10);
			return false;
		});
		Assert.Equal(new[] { 0, 1, 2 }, bands);
		Assert.InRange(Player.speed, 3, 4.9f);
		Assert.Equal(("Window - GameOver", "gameOver", false), (Window, Music.clip.name, Music.loop));
		Assert.True(X < 72);
	}

	[Fact]
	public void ItemsWarmCoolSlowOrSpeedTheRunner()
	{
		Host.Load();
		Host.Command("click Button - Start");
		(string name, float heat) = NextItem();
		Assert.Equal("geiser(Clone)", name);
		Assert.InRange(heat, 19.5f, 20);
		(name, heat) = NextItem();
		// The snow pile sets speed 3, shows Damage Up and plays the damage sound on the second
		// source.
		Assert.Equal(("monton_nieve(Clone)", 3f, true, "damage"), (name, Player.speed, Stage.damageUp.gameObject.activeInHierarchy, AudioManager.Instance.audioSourcePrefab2.clip.name));
		Assert.InRange(heat, -10.5f, -10);
		(name, heat) = NextItem();
		Assert.Equal(("lago(Clone)", 5f), (name, Player.speed));
		Assert.InRange(heat, -10.5f, -10);
		(name, heat) = NextItem();
		Assert.Equal(("varios_troncos(Clone)", 0f), (name, Player.speed));
		// The speed window ends four seconds after the last item; the damage sprites go with it.
		float end = Time.time + 4;
		RunUntil(() => Player.speed > 0);
		Assert.InRange(Time.time, end, end + 0.1f);
		Assert.False(Stage.damageUp.gameObject.activeInHierarchy);
		// The run animation goes on after the pause.
		Assert.True(Watch(Time.time + 0.5f, () => Host.Shown(Player.gameObject)).Count > 2);
	}

	[Fact]
	public void JumpsOverTheObstaclesReachTheHouse()
	{
		Host.Load();
		Host.Command("click Button - Start");
		foreach (float x in new[] { 26.5f, 35.5f, 44f })
		{
			RunUntil(() => X >= x);
			Host.Command("tap");
		}
		(string name, float heat) = NextItem();
		// termal, on level 1, sets speed 4 and adds 40 heat, less one frame's drain.
		Assert.Equal(("termal(Clone)", 4f), (name, Player.speed));
		Assert.InRange(heat, 39.5f, 40);
		RunUntil(() => Player.playerRunningState == PlayerAnimator.PlayerRunningState.Ground1, 1);
		RunUntil(() => Player.playerState == PlayerAnimator.PlayerState.Win);
		Assert.Equal("Window - EndStage", Window);
		// The camera stops following a little before the house.
		Assert.InRange(Player.cameraGame.transform.position.x, 66, 68);
		Host.Command("click Button - Win");
		Assert.Equal(("Window - Win", "ending", true), (Window, Music.clip.name, Music.loop));
		// Win puts the runner back at x 11, waiting, with all seven items active again.
		Assert.Equal((PlayerAnimator.PlayerState.WaitingToRun, 11f, 7), (Player.playerState, X, Host.ItemsLeft));
		Host.Command("click Button - Restart");
		Assert.Equal(("Window - Start", "intro"), (Window, Music.clip.name));
	}

	[Fact]
	public void ButtonsRestartOrQuit()
	{
		Host.Load();
		Assert.Equal("no button Button - Restart on the screen", Host.Command("click Button - Restart"));
		Assert.StartsWith("no button", Host.Command("click Button - Nothing"));
		// press sends only OnPress, which Start's click trigger ignores.
		Host.Command("press Button - Start");
		Assert.Equal(("Window - Start", PlayerAnimator.PlayerState.WaitingToRun), (Window, Player.playerState));
		Host.Command("click Button - Start");
		Assert.Equal("click", AudioManager.Instance.audioSourcePrefab2.clip.name);
		RunUntil(() => Window == "Window - GameOver");
		Host.Command("click Button - Restart");
		Assert.Equal(("Window - Start", "intro", 7, 100f, 11f), (Window, Music.clip.name, Stage.itemsInGame.Count(i => i.activeInHierarchy), Player.heat, X));
		Assert.False(Application.isQuitting);
		// Exit's trigger is OnPress, which a click also sends.
		Host.Command("click Button - Exit");
		Assert.True(Application.isQuitting);
	}
}

public class AnimatorAndMusicTests
{
	[Fact]
	public void TheBackgroundShowsEachOfItsSprites()
	{
		Host.Load();
		TextureAnimator animator = StageManager.Instance.background.GetComponent<TextureAnimator>();
		HashSet<string> seen = new HashSet<string>();
		for (float t = 0; t < animator.tileDelay * animator.spritesAnimationRun.Count; t += Host.Frame)
		{
			seen.Add(Host.Shown(animator.gameObject));
			Scene.RunFrame(Host.Frame);
		}
		Assert.Equal(animator.spritesAnimationRun.Select(s => s.name).OrderBy(n => n), seen.OrderBy(n => n));
	}

	[Fact]
	public void DelayedMusicStartsAfterItsDelayAndFadesIn()
	{
		Host.Load();
		AudioManager audio = AudioManager.Instance;
		// A delay of 1 s and a fade of 0.5 s, going by the checks below. At 0.9 s the intro still
		// plays, at 1.1 s gameOver plays unlooped below half volume, and at 1.6 s the volume is 1.
		audio.StartMusic(audio.gameOver, 1, 0.5f);
		Host.Command("run 0.9");
		Assert.Equal("intro", audio.audioSourcePrefab1.clip.name);
		Host.Command("run 0.2");
		Assert.Equal(("gameOver", false, true), (audio.audioSourcePrefab1.clip.name, audio.audioSourcePrefab1.loop, audio.audioSourcePrefab1.isPlaying));
		Assert.InRange(audio.audioSourcePrefab1.volume, 0, 0.5f);
		Host.Command("run 0.5");
		Assert.Equal(1, audio.audioSourcePrefab1.volume);
	}
}
