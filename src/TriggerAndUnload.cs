/*
 * Each trigger entry, whatever the collider, raises both shared static counters by one.
 */
using UnityEngine;

[System.Serializable]
public class TriggerAndUnload : MonoBehaviour
{
	[System.NonSerialized]
	public static int pickcounter;

	public virtual void  OnTriggerEnter(Collider other)
	{
		pickcounter++;
		GameManager.checkPoint++;
	}
}
