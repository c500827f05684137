/*
 * An empty MonoBehaviour on the Camera object: no fields, no code.
 */
using UnityEngine;

[System.Serializable]
public class CamSmoothFollow : MonoBehaviour
{
}
