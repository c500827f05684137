// A stand-in for the ad service's script on the scene's "UnityShowAds" object: there is no ad
// service here, so it only says that an ad would show.
using UnityEngine;

public class UnityShowAds : MonoBehaviour
{
	public virtual void  showAds()
	{
		Debug.Log("an ad would show here");
	}
}
