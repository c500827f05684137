// Does the engine's part for the mission scene: builds the objects that the scene would hold,
// runs the scripts' Start, Update and input handlers frame by frame, and reads what a player does,
// one event a line, from standard input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Holds the built scene and the bookkeeping for one run; Main passes each input line to handle,
/// which turns it into input state and one or more calls to frame.
/// </summary>
public class Play
{
	/// <summary>
	/// The level index that load records as loaded, and the only requested level that frame answers
	/// by reloading the scene.
	/// </summary>
	public const int mission_level = 1;
	public const string events = "events: pref NAME VALUE | start | tap | wait SECONDS | brake | release | jointbreak | unload | touch X Y";

	public GameManager manager;
	public HandbrakeBtn handbrake;
	public CarControl car;
	public Collider tractor;
	public TriggerAndUnload[] zones;
	/// <summary>
	/// Counts unload events; taken modulo zones.Length it picks zone 0, 1, 0, and so on, so a third
	/// unload reaches zone 0 again.
	/// </summary>
	int next_zone;
	/// <summary>
	/// Text of the last level a script asked for, or "none" until one asks; build never resets it,
	/// so it survives a reload.
	/// </summary>
	public string scene_asked = "none";
	HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
	/// <summary>
	/// Coroutines returned by Start, each mapped to the seconds left before its next step; anything
	/// yielded other than WaitForSeconds waits 0.
	/// </summary>
	Dictionary<IEnumerator, float> waiting = new Dictionary<IEnumerator, float>();

	public Play() { build(); }

	public static void Main()
	{
		Play play = new Play();
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.WriteLine(play.handle(line));
	}

	static GameObject obj(string name, bool active = true)
	{
		GameObject o = new GameObject(name);
		// Every new object starts active, so passing true sends nothing, and false only marks the
		// object inactive without any message.
		o.active = active;
		return o;
	}

	void build()
	{
		// The GameObject constructor appends every new object to this static list, so without
		// clearing it the previous run's objects would keep getting Start and Update.
		GameObject.scene.Clear();
		started.Clear();
		waiting.Clear();
		manager = obj("GameManager").AddComponent<GameManager>();
		manager.missions = new GameObject[10];
		manager.Inst = new GUIText[10];
		for (int i = 0; i < 10; i++)
		{
			manager.missions[i] = obj("Mission" + i);
			manager.Inst[i] = obj("Instruction" + i).AddComponent<GUIText>();
		}
		manager.timer = obj("Timer").AddComponent<GUIText>();
		manager.tap = obj("Tap").AddComponent<GUITexture>();
		manager.pauseTexture = obj("Pause").AddComponent<GUITexture>();
		manager.HUD = obj("HUD");
		manager.text = obj("Text");
		manager.bg_Music = obj("Music");
		manager.bus_sound = obj("BusSound");
		manager.TractorObj = obj("Tractor");
		manager.targetObjects = new GameObject[] { obj("Target0"), obj("Target1") };
		// (0, 0.7071, 0, 0.7071) is a quarter turn about y; the level 5 test expects the tractor
		// to take this pose.
		manager.targetObjects[1].transform.position = new Vector3(120, 0, 40);
		manager.targetObjects[1].transform.rotation = new Quaternion(0, 0.7071f, 0, 0.7071f);
		manager.waitObj = obj("Wait");
		manager.loadedHays = obj("LoadedHays");
		manager.loadedAnimals = obj("LoadedAnimals");
		manager.taskComp = obj("TaskComplete", false);
		manager.taskFail = obj("TaskFailed", false);
		manager.pointer = obj("Pointer");
		manager.smoothfollow = obj("Camera").AddComponent<CamSmoothFollow>();
		car = manager.TractorObj.AddComponent<CarControl>();
		// This collider is what the unload event passes to a zone as the object that entered.
		tractor = manager.TractorObj.AddComponent<Collider>();
		zones = new[] { obj("UnloadZone0").AddComponent<TriggerAndUnload>(), obj("UnloadZone1").AddComponent<TriggerAndUnload>() };
		next_zone = 0;
		handbrake = obj("Handbrake").AddComponent<HandbrakeBtn>();
		// The texture sits on the handbrake's own object, so the brake and release messages reach
		// it along with the script.
		handbrake.handbrakeBtn = handbrake.gameObject.AddComponent<GUITexture>();
		handbrake.Btn_type = "handbrake";
		handbrake.normalBtn = new Texture2D();
		handbrake.SelectBtn = new Texture2D();
		handbrake.carcontrol = car;
		obj("UnityShowAds").AddComponent<UnityShowAds>();
		screen(manager.taskComp);
		screen(manager.taskFail);
	}

	void screen(GameObject o)
	{
		GameOver s = o.AddComponent<GameOver>();
		o.AddComponent<AudioSource>();
		s.button_click = new AudioClip();
		s.bg_Music = manager.bg_Music;
		// Each button is 100 wide, with y from 100 up to 150: a touch at (150, 125) hits Replay,
		// 300 hits Quit and 450 hits Home.
		s.rePlay = button(o.name + "Replay", 100, out s.rePlaySelectors);
		s.quit = button(o.name + "Quit", 250, out s.quitSelectors);
		s.home = button(o.name + "Home", 400, out s.homeSelectors);
	}

	static GUITexture button(string name, float x, out Texture2D[] selectors)
	{
		GUITexture b = obj(name).AddComponent<GUITexture>();
		b.pixelInset = new Rect(x, 100, 100, 50);
		// The texture starts at index 0; the tests expect index 1 while the button is pressed.
		selectors = new[] { new Texture2D(), new Texture2D() };
		b.texture = selectors[0];
		return b;
	}

	void load()
	{
		// Start runs for every active, enabled script, but Update does not, so the first Update
		// waits for the next frame.
		build();
		Application.loadedLevel = mission_level;
		run_scripts(false);
	}

	/// <summary>Starts each script of an active object once, then runs its Update if asked.</summary>
	void run_scripts(bool update)
	{
		// The lists are copied first, so objects or components added while scripts run wait for
		// the next pass instead of breaking the enumeration.
		foreach (GameObject o in GameObject.scene.ToArray())
			foreach (Component c in o.components.ToArray())
			{
				MonoBehaviour s = c as MonoBehaviour;
				// Skipped scripts are not marked as started, so a script on an object switched on
				// later gets its Start on its first active pass.
				if (s == null || !o.active || !s.enabled)
					continue;
				// A Start that returns IEnumerator becomes a coroutine whose first step runs at
				// once, before any Update.
				if (started.Add(s) && s.GetType().GetMethod("Start")?.Invoke(s, null) is IEnumerator routine)
					resume(routine);
				if (update)
					s.GetType().GetMethod("Update")?.Invoke(s, null);
			}
	}

	void resume(IEnumerator routine)
	{
		if (routine.MoveNext())
			waiting[routine] = routine.Current is WaitForSeconds w ? w.seconds : 0;
		else
			waiting.Remove(routine);
	}

	/// <summary>One frame of 0.02 s, scaled by Time.timeScale, with this frame's input.</summary>
	public void frame()
	{
		// At timeScale 0.001 a frame advances 0.00002 s, and WaitForSeconds counts down in this
		// scaled time.
		Time.deltaTime = 0.02f * Time.timeScale;
		run_scripts(true);
		// The keys are copied because resume changes the dictionary. A coroutine queued by Start
		// in this frame is counted down here too, so a wait of 0 resumes in the same frame.
		foreach (IEnumerator routine in new List<IEnumerator>(waiting.Keys))
			if ((waiting[routine] -= Time.deltaTime) <= 0)
				resume(routine);
		// Input lasts one frame: the button and touches set by handle are cleared here.
		Input.button_down = -1;
		Input.touches = new Touch[0];
		object asked = Application.requested;
		// LoadLevel only records its request, so it is handled after every script has run.
		// Clearing the request before load stops it from firing a second time.
		Application.requested = null;
		if (asked == null)
			return;
		scene_asked = asked.ToString();
		// The request is boxed, so only the int 1 matches; a name such as a menu scene takes the
		// other branch.
		if (asked.Equals(mission_level))
			load();
		else
		{
			// manager and car still point at the old objects, so the summary keeps showing their
			// last values.
			GameObject.scene.Clear();
			waiting.Clear();
			Console.WriteLine(asked + " is not part of play: start loads a mission again");
		}
	}

	static bool number(string text, out float value)
	{
		// The invariant culture makes "0.02" parse the same way under any locale.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	public string handle(string line)
	{
		// Repeated spaces are ignored; an empty line gives "", which falls to default and returns
		// the usage text.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float seconds, x, y;
		switch (w.Length == 0 ? "" : w[0])
		{
			// If the guard fails, as with a non-integer value, the line falls to default and
			// nothing is stored.
			case "pref" when w.Length == 3 && int.TryParse(w[2], out int value):
				PlayerPrefs.SetInt(w[1], value);
				break;
			case "start":
				load();
				break;
			case "tap":
				Input.button_down = 0;
				frame();
				break;
			case "wait" when w.Length == 2 && number(w[1], out seconds):
				// wait 1 gives 50 frames and wait 241 gives 12050; wait 0.005 rounds 0.25 to 0,
				// and a negative value runs no frame at all.
				for (int f = (int)Math.Round(seconds / 0.02f); f > 0; f--)
					frame();
				break;
			case "brake":
				handbrake.gameObject.SendMessage("OnMouseDown");
				frame();
				break;
			case "release":
				handbrake.gameObject.SendMessage("OnMouseUp");
				frame();
				break;
			case "jointbreak":
				manager.JointBrake = true;
				frame();
				break;
			case "unload":
				zones[next_zone++ % zones.Length].gameObject.SendMessage("OnTriggerEnter", tractor);
				frame();
				break;
			case "touch" when w.Length == 3 && number(w[1], out x) && number(w[2], out y):
				// Began and Ended come in two separate frames at the same point.
				foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
				{
					Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
					frame();
				}
				break;
			default:
				return events;
		}
		// The summary is written with the invariant culture, so timer and timeScale values print
		// the same way under any locale.
		return string.Format(CultureInfo.InvariantCulture,
			"timer {0} | complete {1} | failed {2} | timeScale {3} | MissionClear {4} | checkPoint {5} | motor {6} brake {7} handbrake {8} gear {9} | scene {10}",
			manager.timer.text, manager.taskComp.active, manager.taskFail.active, Time.timeScale, PlayerPrefs.GetInt("MissionClear"), GameManager.checkPoint,
			car.motorInput, car.brakeInput, car.handbrakeInput, car.gearInput, scene_asked);
	}
}
