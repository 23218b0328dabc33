/*
 * Holds static camera-edge values and a family of per-frame camera shakes. CameraBounds computes
 * the world-space edges, size and center once in Awake from its orthographic camera. Each
 * CameraShake subclass lowers duration by the frame time in UpdateShake and writes a position or
 * angle offset. A caller reads these offsets until HasEnded reports a duration at or below zero.
 */
using System;
using UnityEngine;

public class CameraBounds : MonoBehaviour
{
	public static float left, right, top, bottom;
	public static Vector2 center;
	public static float width, height;

	void Awake()
	{
		center = camera.transform.position;
		// orthographicSize is half the view height, so top and bottom sit that far above and below
		// the camera center.
		top = center.y + camera.orthographicSize;
		bottom = center.y - camera.orthographicSize;

		left = camera.ScreenToWorldPoint(new Vector3(0,0,0)).x;
		right = camera.ScreenToWorldPoint(new Vector3(camera.pixelRect.xMax,0,0)).x;

		width = right - left;
		height = top - bottom;
	}

}


public class CameraShake
{
	public Vector2 positionOffset = new Vector2(0,0);
	public float angleOffset;
	public float scaleOffset;

	public float duration;

	public virtual void UpdateShake()
	{

	}

	public bool HasEnded()
	{
		return duration <= 0;
	}

}

public class SimpleShake : CameraShake
{
	float power;
	float powerOffset;
	bool decreasingPower;

	public SimpleShake(float power, float duration, bool decreasingPower)
	{
		this.power = power;
		this.duration = duration;
		this.decreasingPower = decreasingPower;

		// This is the drop per second that brings power to zero exactly as duration runs out;
		// power 2 over 0.5 s falls by 4 per second.
		powerOffset = power / duration;
	}

	public override void UpdateShake()
	{
		duration -= Time.deltaTime;

		if(decreasingPower)
		{
			power -= powerOffset * Time.deltaTime;
		}

		positionOffset = UnityEngine.Random.insideUnitCircle * power;
	}
}
public class RotationShake : CameraShake
{
	float power;
	float powerOffset;
	bool decreasingPower;
	
	public RotationShake(float power, float duration, bool decreasingPower)
	{
		this.power = power;
		this.duration = duration;
		this.decreasingPower = decreasingPower;
		
		powerOffset = power / duration;
	}
	
	public override void UpdateShake()
	{
		duration -= Time.deltaTime;
		
		if(decreasingPower)
		{
			power -= powerOffset * Time.deltaTime;
		}

		// The angle in degrees spans the whole power, so power 10 gives a value between -5 and 5.
		angleOffset = UnityEngine.Random.Range(-power/2,power/2);

	}
}

public class DirectionShake : CameraShake
{
	Vector2 offsetTo;
	Vector2 offsetFrom;
	float durationTo;
	bool reached;
	
	public DirectionShake(Vector2 destination, float durationTo, float durationFrom)
	{
		this.durationTo = durationTo;
		this.duration = durationTo + durationFrom;

		// These are per-second velocities: out toward destination over durationTo, then back by
		// the same distance over durationFrom; destination (1,0) over 0.2 s moves 5 units per
		// second.
		offsetTo = destination/durationTo;
		offsetFrom = -destination/durationFrom;
	}
	
	public override void UpdateShake()
	{
		duration -= Time.deltaTime;

		if(!reached)
		{
			positionOffset += offsetTo * Time.deltaTime;

			durationTo -= Time.deltaTime;
			if(durationTo <= 0)
				reached = true;
		}
		else
			positionOffset += offsetFrom * Time.deltaTime;
	}
}
