// A stand-in for the vehicle controller of the tractor's vehicle physics package: only the inputs
// that HandbrakeBtn sets. It drives nothing.
using UnityEngine;

public class CarControl : MonoBehaviour
{
	public float motorInput;
	public float brakeInput;
	public float handbrakeInput;
	public int gearInput;
}
