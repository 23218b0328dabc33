/*
 * Sums all active camera shakes into this transform's local position and z rotation each frame.
 * Shake adds a new shake through the static instance set in Awake, so this object must have woken
 * first. It can optionally clear all shakes or only those of the same type.
 */
using System.Collections.Generic;
using  UnityEngine;

public class ShakeControl : MonoBehaviour 
{
	static ShakeControl instance;

	List<CameraShake> shakes;
	Vector2 positionOffsetSum;
	float angleOffsetSum;

	void Awake()
	{
		instance = this;
		shakes = new List<CameraShake>();
	}

	void Update ()
	{
		positionOffsetSum = new Vector2(0, 0);
		angleOffsetSum = 0;

		// Walks backward so RemoveAt does not skip the next item; an ended shake is dropped
		// without a final update.
		for(var i = shakes.Count - 1; i>=0; i--)
		{
			var shake = shakes[i];

			if(shake.HasEnded())
			{
				shakes.RemoveAt(i);
			}
			else
			{
				shake.UpdateShake();
				positionOffsetSum += shake.positionOffset;
				angleOffsetSum += shake.angleOffset;
			}
		}
		
		transform.localPosition = positionOffsetSum;
		transform.localRotation = Quaternion.Euler(0, 0, angleOffsetSum);
	}

	
	public static void Shake(CameraShake newShake)
	{
		Shake(newShake,false,false);
	}
	
	public static void Shake(CameraShake newShake, bool removeType)
	{
		Shake(newShake,removeType,false);
	}
	
	public static void Shake(CameraShake newShake, bool removeType, bool removeAll)
	{
		if(removeAll)
		{
			instance.shakes.Clear();
		}
		else if(removeType)
		{
			for(var i = instance.shakes.Count - 1; i >= 0; i--)
				if(instance.shakes[i].GetType() == newShake.GetType())
					instance.shakes.RemoveAt(i);
		}


		instance.shakes.Add(newShake);
	}
	   
}
