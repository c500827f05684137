/*
 * Drives the end-of-round screen. On start it silences background music, plays or stops its own
 * audio source by the saved "Sound" setting, then after 2.5 seconds slows time to 0.001. Once
 * GameManager.is_game_over is set, Update shows a pressed texture when a touch starts on one of
 * three GUI buttons and loads a scene when the touch ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameOver : MonoBehaviour
{
	

	public GUITexture rePlay;
	public GUITexture quit;
	public GUITexture home;
	
	public Texture2D[] rePlaySelectors;
	public Texture2D[] quitSelectors;
	public Texture2D[] homeSelectors;

	public AudioClip button_click;

	public GameObject bg_Music;
	public GameObject MapCamra;
	
	public virtual IEnumerator  Start()
	{
		bg_Music.SetActive(false);
		if(PlayerPrefs.GetInt("Sound") == 0)
		{
			AudioListener.volume = 1;
			audio.Play();
		}
		else if(PlayerPrefs.GetInt("Sound") == 1)
		{
			AudioListener.volume = 0;
			audio.Stop();
		}
		
		// WaitForSeconds counts scaled time, so the length of this delay follows the current
		// Time.timeScale.
		yield return new WaitForSeconds(2.5f);

		Time.timeScale = 0.001f;
	}
	
	
	
	public virtual void  OnEnable()
	{
		// Asks the object named "UnityShowAds" to run showAds each time this object is enabled.
		GameObject.Find("UnityShowAds").SendMessage("showAds");
	}
	
	public virtual void  Update()
	{
		if (!GameManager.is_game_over)
		return;
		
		if(Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				if(touch.phase == TouchPhase.Began)
				{
					if(rePlay.HitTest(touch.position))
					{
						if(PlayerPrefs.GetInt("Sound") == 0)
						audio.PlayOneShot(button_click);
						rePlay.texture = rePlaySelectors[1];
					}
					else if(quit.HitTest(touch.position))
					{
						if(PlayerPrefs.GetInt("Sound") == 0)
						audio.PlayOneShot(button_click);
						quit.texture = quitSelectors[1];
					}
					else if(home.HitTest(touch.position))
					{
						if(PlayerPrefs.GetInt("Sound") == 0)
						audio.PlayOneShot(button_click);
						home.texture = homeSelectors[1];
					}
					
				}
				else if(touch.phase == TouchPhase.Ended)
				{
					if (rePlay.HitTest(touch.position))
					{
						// The time scale persists across scene loads, so it is set back to 1
						// before reloading the current level. Quit and home both load the same
						// menu scene.
						Time.timeScale = 1;
						Application.LoadLevel(Application.loadedLevel);
	  				}
					
					else if(quit.HitTest(touch.position))
					{
						Time.timeScale = 1;
						Application.LoadLevel("MainMenuHill");
	  				}
					
					else if(home.HitTest(touch.position))
					{
						Time.timeScale = 1;
						Application.LoadLevel("MainMenuHill");
	  				}
	  				
					// Any touch that ends returns all three buttons to their normal texture.
					rePlay.texture = rePlaySelectors[0];
					quit.texture = quitSelectors[0];
					home.texture = homeSelectors[0];
				}	
			}	
		}
	}
}
