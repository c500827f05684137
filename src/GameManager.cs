/*
 * Runs one timed tractor mission. Start reads the saved "level" number, turns on the matching
 * entry in missions, sets its time limit and which cargo object shows, and for missions 5 to 9
 * moves the tractor to the pose of targetObjects[1]. Once the player has tapped, Update counts the
 * limit down, shows it as minutes and seconds, and fails the round when time runs out or
 * JointBrake is set. The round succeeds when the static checkPoint reaches the mission's target,
 * and setPlayerprefValue then advances the saved "MissionClear" progress. The flags is_game_over
 * and ScrnTap are public static, so other scripts can read the round state.
 */
using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// When set true during play, Update fails the round on the next frame just as if time had run
	/// out; Start clears it for missions 0 to 9.
	/// </summary>
	[HideInInspector] public bool JointBrake;
	
	/// <summary>
	/// Remaining seconds. Start overwrites the inspector value with 120, 180 or 240 for a known
	/// mission, and Update clamps it to 0 on failure.
	/// </summary>
	public float completionTime = 90;
	

	public GameObject taskComp;
	public GameObject taskFail;
	public GameObject pointer;

	public GameObject[] missions;

	public GUIText timer ;
	
	
	/// <summary>
	/// Count of goals reached this round. Start resets it to 0, and Update completes the mission
	/// when it reaches 1 for missions 0 and 1, or 2 for missions 2 to 9.
	/// </summary>
	[System.NonSerialized]
	public static int checkPoint = 7;
	[System.NonSerialized]
	public static int i;
	private int mission_Status;
	
	
	
	/// <summary>
	/// While true, Update returns at once and the timer never runs. Start sets it false only for
	/// missions 0 to 9, so any other level number keeps the inspector value.
	/// </summary>
	public bool instrution = true;//instrution
	/// <summary>
	/// Set when the round ends either way. It stops the countdown here and gates touch handling in
	/// GameOver.Update.
	/// </summary>
	[System.NonSerialized]
	public static bool is_game_over = false;
	
	public GUIText[] Inst;
	public GUITexture tap;
	/// <summary>
	/// Becomes true on the first mouse press after the intro, and the countdown runs only while it
	/// is true.
	/// </summary>
	[System.NonSerialized]
	public static bool ScrnTap=false;
	public GameObject HUD;
	public GameObject text;
	public GUITexture pauseTexture;
	public GameObject bg_Music;
	public GameObject bus_sound;
	
	public GameObject TractorObj;
	public GameObject[] targetObjects;
	public GameObject waitObj;
	public GameObject loadedHays;
	public GameObject loadedAnimals;
	
	public CamSmoothFollow smoothfollow;

	public virtual void  Start()
	{
		is_game_over=false;
		ScrnTap=false;
		
		AudioListener.volume = 1;
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so music and sound are on until a 1 is
		// saved. Any other "Sound" value leaves bus_sound as it was placed in the scene.
		if(PlayerPrefs.GetInt("MusicON")== 0)
			bg_Music.SetActive(true);
		else
			bg_Music.SetActive(false);
		if(PlayerPrefs.GetInt("Sound") == 0)
			bus_sound.SetActive(true);
		else if(PlayerPrefs.GetInt("Sound") == 1)
			bus_sound.SetActive(false);
		// Static fields keep their values across scene reloads, so the checkpoint count and the
		// flags above must be reset here.
		checkPoint = 0;
		
		// Deactivating every mission first means only the one chosen below is live.
		for (int i=0; i<missions.Length; i++)
			missions[i].active = false;

		// Restores normal speed, because an earlier round leaves the time scale slowed when it
		// ends.
		Time.timeScale = 1;
		
		taskFail.active = false;
		taskComp.active = false;
		pointer.active = true;
		
		mission_Status = PlayerPrefs.GetInt("level");
		Debug.Log(mission_Status);
		
		// Each case turns on one mission, hides its instruction text, sets the time limit and
		// shows either loadedHays or loadedAnimals. A level outside 0 to 9 matches no case and
		// turns on no mission.
		switch(mission_Status)
		{
			case 0:
				missions[0].active = true;
				completionTime = 120;
				loadedAnimals.active = false;
				JointBrake = false;
				Inst[0].active=false;
				instrution = false;
				loadedHays.active = true;
				loadedAnimals.active = false;
				break;
				
			case 1:
				missions[1].active = true;
				completionTime = 120;
				JointBrake = false;
				loadedHays.active = false;
				Inst[1].active=false;
				instrution = false;
				loadedHays.active = true;
				loadedAnimals.active = false;
				break;
				
			case 2:
				missions[2].active = true;
				completionTime = 240;
				loadedAnimals.active = false;
				JointBrake = false;
				Inst[2].active=false;
				instrution = false;
				loadedHays.active = false;
				loadedAnimals.active = true;
				break;
				
			case 3:
				missions[3].active = true;
				completionTime = 240;
				loadedHays.active = false;
				JointBrake = false;
				Inst[3].active=false;
				instrution = false;
				loadedHays.active = false;
				loadedAnimals.active = true;
				
				break;
				
			case 4:
				missions[4].active = true;
				completionTime = 240;
				loadedAnimals.active = false;
				JointBrake = false;
				Inst[4].active=false;
				instrution = false;
				loadedHays.active = true;
				break;
				
			case 5:
				missions[5].active = true;
				completionTime = 180;
				loadedHays.active = false;
				JointBrake = false;
				
				// Missions 5 to 9 start the tractor at the position and rotation of
				// targetObjects[1] instead of where it sits in the scene.
				TractorObj.transform.position=targetObjects[1].transform.position;
				TractorObj.transform.rotation=targetObjects[1].transform.rotation;
				Inst[5].active=false;
				instrution = false;
				loadedHays.active = true;
				loadedAnimals.active = false;
				break;
				
			case 6:
				missions[6].active = true;
				completionTime = 240;
				loadedAnimals.active = false;
				JointBrake = false;
				Inst[6].active=false;
				instrution = false;
				loadedHays.active = false;
				loadedAnimals.active = true;
				
				TractorObj.transform.position=targetObjects[1].transform.position;
				TractorObj.transform.rotation=targetObjects[1].transform.rotation;
				
				break;
				
			case 7:
				missions[7].active = true;
				completionTime = 180;
				loadedAnimals.active = false;
				JointBrake = false;
				
				TractorObj.transform.position=targetObjects[1].transform.position;
				TractorObj.transform.rotation=targetObjects[1].transform.rotation;
				Inst[7].active=false;
				instrution = false;
				loadedHays.active = false;
				loadedAnimals.active = true;
				break;
				
			case 8:
				missions[8].active = true;
				completionTime = 180;
				loadedHays.active = false;
				JointBrake = false;
				
				TractorObj.transform.position=targetObjects[1].transform.position;
				TractorObj.transform.rotation=targetObjects[1].transform.rotation;
				Inst[8].active=false;
				instrution = false;
				loadedHays.active = true;
				loadedAnimals.active = false;
				break;
				
			case 9:
				missions[9].active = true;
				completionTime = 180;
				JointBrake = false;
				
				TractorObj.transform.position=targetObjects[1].transform.position;
				TractorObj.transform.rotation=targetObjects[1].transform.rotation;
				Inst[9].active=false;
				instrution = false;
				loadedHays.active = false;
				loadedAnimals.active = true;
				break;
				
		}
		// The tap prompt stays visible until Update sees the first press.
		tap.active=true;
	}


	/// <summary>
	/// Runs each frame in this order: handles the first tap, ticks and shows the timer, checks for
	/// failure, then checks the current mission's completion condition.
	/// </summary>
	public virtual void  Update()
	{
		if(instrution)
		return;
		
		if(Input.GetMouseButtonDown(0))
		{
			tap.active = false;
			ScrnTap=true;
		}
		
		if(!is_game_over && ScrnTap == true)
			completionTime -= Time.deltaTime;
		
		// Formats whole minutes and leftover seconds. For example, 125.7 seconds gives 2 and 5,
		// shown as "02 : 05".
		timer.text = string.Format("{0:00} : {1:00}", (int)(completionTime/60), (int)(completionTime%60));
		
		
		
		// Once reached, completionTime stays 0, so this block runs again on every later frame.
		// Because it zeroes completionTime before the completion switch, a failure in this frame
		// also blocks success, since every success check needs completionTime above 0.
		if(completionTime <= 0 || JointBrake)
		{
			taskFail.active = true;
			pointer.active = false;
			bus_sound.SetActive(false);
			waitObj.SetActive(false);
			
			// Slows time almost to a stop instead of pausing fully. Clearing ScrnTap below also
			// stops the countdown.
			Time.timeScale = 0.001f;
			completionTime = 0;
			is_game_over = true;
			ScrnTap=false;
			HUD.SetActive(false);
			text.SetActive(false);
			
			pauseTexture.enabled=false;
			for (int i=0; i<missions.Length; i++)
			missions[i].active = false;
		}
		
		// Success needs checkPoint to reach the mission's target while time remains. On success
		// the saved progress is updated, checkPoint and TriggerAndUnload.pickcounter are reset,
		// time is slowed to 0.01 and the round is marked over.
		switch(mission_Status)
		{
			case 0:
					// Missions 0 and 1 finish after one checkpoint.
					if(checkPoint == 1 && completionTime > 0)
					{
						taskComp.active = true;
						pointer.active = false;
						setPlayerprefValue(mission_Status);
						checkPoint = 0;
						TriggerAndUnload.pickcounter=0;
						Time.timeScale = 0.01f;
						
						is_game_over = true;
						ScrnTap=false;
					
					}
					break;
					
			case 1:
					if(checkPoint == 1 && completionTime > 0)
					{
						taskComp.active = true;
						pointer.active = false;
						setPlayerprefValue(mission_Status);
						checkPoint = 0;
						TriggerAndUnload.pickcounter=0;
						Time.timeScale = 0.01f;
						
						is_game_over = true;
						ScrnTap=false;
					
					}
					break;
					
			case 2:
					// Missions 2 to 9 need two checkpoints.
					if(checkPoint == 2 && completionTime > 0)
					{
						taskComp.active = true;
						pointer.active = false;
						setPlayerprefValue(mission_Status);
						checkPoint = 0;
						TriggerAndUnload.pickcounter=0;
						Time.timeScale = 0.01f;
						
						is_game_over = true;
						ScrnTap=false;
					
					}
					break;
				
			case 3:
					if(checkPoint == 2 && completionTime > 0)
					{
						taskComp.active = true;
						pointer.active = false;
						setPlayerprefValue(mission_Status);
						checkPoint = 0;
						TriggerAndUnload.pickcounter=0;
						Time.timeScale = 0.01f;
						
						is_game_over = true;
						ScrnTap=false;
					
					}
					break;
					
			case 4:
					if(checkPoint == 2 && completionTime > 0)
					{
						taskComp.active = true;
						pointer.active = false;
						setPlayerprefValue(mission_Status);
						checkPoint = 0;
						TriggerAndUnload.pickcounter=0;
						Time.timeScale = 0.01f;
						
						is_game_over = true;
						ScrnTap=false;
					
					}
					break;
					
			case 5:
					if(checkPoint == 2 && completionTime > 0)
					{
						taskComp.active = true;
						pointer.active = false;
						setPlayerprefValue(mission_Status);
						checkPoint = 0;
						TriggerAndUnload.pickcounter=0;
						Time.timeScale = 0.01f;
						
						is_game_over = true;
						ScrnTap=false;
					
					}
					break;
					
			case 6:
					if(checkPoint == 2 && completionTime > 0)
					{
						taskComp.active = true;
						pointer.active = false;
						setPlayerprefValue(mission_Status);
						checkPoint = 0;
						TriggerAndUnload.pickcounter=0;
						Time.timeScale = 0.01f;
						
						is_game_over = true;
						ScrnTap=false;
					
					}
					break;
				
			case 7:
					if(checkPoint == 2 && completionTime > 0)
					{
						taskComp.active = true;
						pointer.active = false;
						setPlayerprefValue(mission_Status);
						checkPoint = 0;
						TriggerAndUnload.pickcounter=0;
						Time.timeScale = 0.01f;
						
						is_game_over = true;
						ScrnTap=false;
					
					}
					break;
					
			case 8:
					if(checkPoint == 2 && completionTime > 0)
					{
						taskComp.active = true;
						pointer.active = false;
						setPlayerprefValue(mission_Status);
						checkPoint = 0;
						TriggerAndUnload.pickcounter=0;
						Time.timeScale = 0.01f;
						
						is_game_over = true;
						ScrnTap=false;
					
					}
					break;
					
			case 9:
					if(checkPoint == 2 && completionTime > 0)
					{
						taskComp.active = true;
						pointer.active = false;
						setPlayerprefValue(mission_Status);
						checkPoint = 0;
						TriggerAndUnload.pickcounter=0;
						Time.timeScale = 0.01f;
						
						is_game_over = true;
						ScrnTap=false;
					
					}
					break;
				
		}
		
	}


	/// <summary>
	/// Raises "MissionClear" by one only when the stored value is at or below the level just
	/// finished, so replaying an earlier mission adds no progress. For example, with MissionClear
	/// at 3, finishing level 3 stores 4, while finishing level 2 keeps 3.
	/// </summary>
	public virtual void  setPlayerprefValue(int level)
	{
		if(PlayerPrefs.GetInt("MissionClear") <= level)
			PlayerPrefs.SetInt("MissionClear",PlayerPrefs.GetInt("MissionClear")+1);
		else
			PlayerPrefs.SetInt("MissionClear",PlayerPrefs.GetInt("MissionClear"));
	}
}
