/*
 * Drives Play through the same text events that Main reads, then asserts on what the mission
 * scripts leave behind: GameManager objects, PlayerPrefs, Time.timeScale and requested scenes.
 * PlayerPrefs, Time, Input and the static counters outlive each Play, because build resets none of
 * them, so each test sets the values it depends on.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share the engine's statics, so the tests of this one class run one at a time.
public class MissionTests
{
	static Play play(params string[] events)
	{
		Play p = new Play();
		foreach (string e in events)
			p.handle(e);
		return p;
	}

	[Fact]
	public void start_sets_up_the_saved_level()
	{
		// start runs no frame, so these asserts see only what Start set up from the prefs.
		GameManager m = play("pref level 2", "pref MusicON 0", "pref Sound 0", "start").manager;
		for (int i = 0; i < 10; i++)
		{
			Assert.Equal(i == 2, m.missions[i].active);
			Assert.Equal(i != 2, m.Inst[i].active);
		}
		Assert.Equal(240, m.completionTime);
		Assert.True(m.loadedAnimals.active);
		Assert.False(m.loadedHays.active);
		Assert.True(m.tap.active);
		Assert.True(m.bg_Music.active);
		Assert.True(m.bus_sound.active);

		m = play("pref level 5", "pref MusicON 1", "pref Sound 1", "start").manager;
		Assert.Equal(m.targetObjects[1].transform.position, m.TractorObj.transform.position);
		Assert.Equal(m.targetObjects[1].transform.rotation, m.TractorObj.transform.rotation);
		Assert.False(m.bg_Music.active);
		Assert.False(m.bus_sound.active);
	}

	[Fact]
	public void the_clock_runs_only_after_the_first_tap()
	{
		// 50 frames before any tap leave the clock at 240, shown as "04 : 00".
		Play p = play("pref level 2", "start", "wait 1");
		Assert.Equal(240, p.manager.completionTime);
		Assert.Equal("04 : 00", p.manager.timer.text);
		p.handle("tap");
		p.handle("wait 1");
		// The tap is one frame and wait 1 adds 50 more: 51 × 0.02 = 1.02 s, and 240 − 1.02 =
		// 238.98.
		Assert.Equal(238.98f, p.manager.completionTime, 0.01f);
		p.manager.completionTime = 125.72f;
		p.handle("wait 0.02");
		// After one frame 125.72 becomes 125.70, which is 2 min 5 s.
		Assert.Equal("02 : 05", p.manager.timer.text);
	}

	[Theory]
	[InlineData("wait 241")]
	[InlineData("jointbreak")]
	public void running_out_of_time_or_breaking_the_joint_fails_and_unloading_then_finishes_nothing(string failure)
	{
		// wait 241 runs 12050 frames, past the 240-second limit; the extra frame and the two
		// unloads must not change the failed outcome.
		Play p = play("pref level 2", "start", "tap", failure, "wait 0.02", "unload", "unload");
		GameManager m = p.manager;
		Assert.True(m.taskFail.active);
		Assert.False(m.taskComp.active);
		foreach (GameObject o in new[] { m.pointer, m.HUD, m.text, m.bus_sound, m.waitObj })
			Assert.False(o.active);
		Assert.False(m.pauseTexture.enabled);
		Assert.All(m.missions, o => Assert.False(o.active));
		Assert.Equal(0.001f, Time.timeScale);
		Assert.Equal("00 : 00", m.timer.text);
	}

	[Fact]
	public void unloading_in_time_finishes_the_mission()
	{
		// Both statics may hold values from earlier tests, so they are reset before play.
		TriggerAndUnload.pickcounter = 0;
		PlayerPrefs.SetInt("MissionClear", 0);
		Play p = play("pref level 0", "start", "tap", "wait 5", "unload");
		Assert.True(p.manager.taskComp.active);
		Assert.False(p.manager.pointer.active);
		Assert.Equal(1, PlayerPrefs.GetInt("MissionClear"));
		Assert.Equal(0, GameManager.checkPoint);
		Assert.Equal(0, TriggerAndUnload.pickcounter);
		Assert.Equal(0.01f, Time.timeScale);

		// At level 2 the first unload does not finish the mission; the second one does.
		p = play("pref level 2", "start", "tap", "unload");
		Assert.False(p.manager.taskComp.active);
		p.handle("unload");
		Assert.True(p.manager.taskComp.active);
	}

	[Fact]
	public void a_cleared_level_adds_progress_only_at_or_beyond_the_saved_count()
	{
		// With no events only build runs, so setPlayerprefValue is called directly, without Start.
		GameManager m = play().manager;
		PlayerPrefs.SetInt("MissionClear", 3);
		m.setPlayerprefValue(3);
		Assert.Equal(4, PlayerPrefs.GetInt("MissionClear"));
		PlayerPrefs.SetInt("MissionClear", 3);
		m.setPlayerprefValue(1);
		Assert.Equal(3, PlayerPrefs.GetInt("MissionClear"));
	}

	[Fact]
	public void the_handbrake_holds_the_tractor_while_pressed()
	{
		Play p = play("pref level 2", "start");
		p.car.motorInput = 1;
		p.handle("brake");
		Assert.Equal(new float[] { 0, 1, 1 }, new[] { p.car.motorInput, p.car.brakeInput, p.car.handbrakeInput });
		Assert.Equal(0, p.car.gearInput);
		Assert.Same(p.handbrake.SelectBtn, p.handbrake.handbrakeBtn.texture);
		p.handle("release");
		Assert.Equal(new float[] { 0, 0, 0 }, new[] { p.car.motorInput, p.car.brakeInput, p.car.handbrakeInput });
		Assert.Equal(1, p.car.gearInput);
		Assert.Same(p.handbrake.normalBtn, p.handbrake.handbrakeBtn.texture);
	}

	[Fact]
	public void the_failed_screen_asks_for_one_ad_however_long_it_shows()
	{
		// UnityShowAds logs through Debug.Log, which writes to Console, so the output is captured
		// to count the ad lines.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			play("pref level 2", "start", "tap", "jointbreak", "wait 1");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Single(output.ToString().Split('\n'), l => l.Contains("ad would show"));
	}

	[Theory]
	[InlineData(0, 1, true)]
	[InlineData(1, 0, false)]
	public void the_end_screen_sets_sound_and_then_freezes_time(int sound, float volume, bool playing)
	{
		PlayerPrefs.SetInt("MusicON", 0);
		PlayerPrefs.SetInt("Sound", sound);
		Play p = play("pref level 0", "start", "tap", "unload");
		Assert.False(p.manager.bg_Music.active);
		Assert.Equal(volume, AudioListener.volume);
		Assert.Equal(playing, p.manager.taskComp.GetComponent<AudioSource>().isPlaying);
		p.handle("wait 240");
		Assert.Equal(0.01f, Time.timeScale);
		p.handle("wait 20");
		Assert.Equal(0.001f, Time.timeScale);
	}

	/// <summary>
	/// y is fixed at 125, inside every button's band from 100 to 150, so only x chooses the button.
	/// </summary>
	static void touch(Play p, TouchPhase phase, float x)
	{
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, 125) } };
		p.frame();
	}

	[Fact]
	public void replay_shows_its_pressed_texture_and_starts_the_mission_again()
	{
		// The failed screen is still inactive here, so this touch reaches no button and asks for
		// no scene.
		Play p = play("pref level 2", "start", "tap", "touch 150 125");
		Assert.Equal("none", p.scene_asked);
		GameOver s = p.manager.taskFail.GetComponent<GameOver>();
		p.handle("jointbreak");
		touch(p, TouchPhase.Began, 150);
		Assert.Same(s.rePlaySelectors[1], s.rePlay.texture);
		// x 0 is left of every button: the press ends without asking for a scene.
		touch(p, TouchPhase.Ended, 0);
		Assert.Equal("none", p.scene_asked);
		Assert.Same(s.rePlaySelectors[0], s.rePlay.texture);
		// Pressed on Quit and released over Replay: the test expects the release point to pick the
		// action, so level 1 is asked and reloaded.
		touch(p, TouchPhase.Began, 300);
		Assert.Same(s.quitSelectors[1], s.quit.texture);
		touch(p, TouchPhase.Ended, 150);
		Assert.Same(s.quitSelectors[0], s.quit.texture);
		Assert.Equal("1", p.scene_asked);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(240, p.manager.completionTime);
		Assert.False(p.manager.taskFail.active);
	}

	[Theory]
	[InlineData("touch 300 125")]
	[InlineData("touch 450 125")]
	public void quit_and_home_ask_for_the_main_menu(string button)
	{
		// x 300 lands in Quit (250 to 350) and x 450 in Home (400 to 500).
		Play p = play("pref level 2", "start", "tap", "jointbreak", button);
		Assert.Equal("MainMenuHill", p.scene_asked);
		Assert.Equal(1, Time.timeScale);
	}
}
