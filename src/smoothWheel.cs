/*
 * Wheel and radius; circumference is 2πr, radius 0.5 giving about 3.14.
 */
using UnityEngine;

[System.Serializable]
public class smoothWheel
{
	public GameObject wheel;
	public float radius;

	public float circumference
	{
		get
		{
			return Mathf.PI * 2 * radius;
		}
	}
}
