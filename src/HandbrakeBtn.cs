/*
 * A GUI button that pushes a CarControl into a full stop while pressed, then clears its brakes and
 * selects gear 1 on release.
 */
using UnityEngine;

[System.Serializable]
public class HandbrakeBtn : MonoBehaviour
{

	public GUITexture handbrakeBtn;
	public string Btn_type;

	public Texture2D normalBtn;
	public Texture2D SelectBtn;

	[System.NonSerialized]
	public static bool brake;
	
	public CarControl carcontrol;
	
	public virtual void  Start()
	{
	
	}


	public virtual void  Update()
	{
	
	}


	public virtual void  OnMouseDown()
	{
		handbrakeBtn.texture = SelectBtn;
		action_on_btns();
	}


	public virtual void  OnMouseUp()
	{
		handbrakeBtn.texture = normalBtn;
		BusStart();
	}


	public virtual void  action_on_btns()
	{
		// Only a button whose Btn_type is "handbrake" brakes on press, but OnMouseUp calls
		// BusStart for any type.
		if(Btn_type == "handbrake")
		{
			Debug.Log("carcontrol.motorInput  :"+carcontrol.motorInput);
			BusStop();
		}
	}
	
	public virtual void  BusStop()
	{
		carcontrol.motorInput = 0;
		carcontrol.brakeInput = 1;
		carcontrol.handbrakeInput = 1;
		carcontrol.gearInput = 0;
	}
	
	public virtual void  BusStart()
	{
		carcontrol.motorInput = 0;
		carcontrol.brakeInput = 0;
		carcontrol.handbrakeInput = 0;
		carcontrol.gearInput = 1;
	}
}
