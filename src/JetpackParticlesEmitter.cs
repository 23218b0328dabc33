/*
 * Uses the same burst-or-continuous emission control as BloodParticlesEmitter, on top of the
 * background sorting set by its base class. SingleEmission turns emission on for emissionTimerBase
 * seconds, and Update turns it off unless continuous emission is on.
 */
using UnityEngine;

public class JetpackParticlesEmitter : GameParticlesEmitter 
{
	public float emissionTimerBase = 0.3f;
	bool automaticEmission = false;
	float emissionTimer = 0;

	void Start()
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
					SetAutomaticEmission(false);
			}
		}
	}
}
