/*
 * Drives a particle system's emission, either continuously or in short bursts. SingleEmission
 * turns emission on and starts a countdown of emissionTimerBase seconds. When the countdown runs
 * out, Update turns emission off again, unless continuous emission was switched on in the
 * meantime.
 */
using UnityEngine;

public class BloodParticlesEmitter : MonoBehaviour 
{
	public float emissionTimerBase = 0.3f;
	bool automaticEmission = false;
	float emissionTimer = 0;
	bool waitToDie = false;

	void Awake()
	{
		particleSystem.enableEmission = automaticEmission;
	}

	public void SetAutomaticEmission(bool auto)
	{
		particleSystem.enableEmission = auto;

		automaticEmission = auto;
	}

	public void SingleEmission()
	{
		particleSystem.enableEmission = true;

		emissionTimer = emissionTimerBase;
	}

	void Update ()
	{
		if(emissionTimer>0)
		{
			emissionTimer -= Time.deltaTime;

			if(emissionTimer<=0)
			{
				if(!automaticEmission)
				{
					SetAutomaticEmission(false);
					waitToDie = true;
				}

			}
		}
	}
}
