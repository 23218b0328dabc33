/*
 * Starts the explosion animator and its sound when Explosion is called, and forwards sound names
 * to GameAudio.
 */
using UnityEngine;

public class OutroScript : MonoBehaviour 
{
	public Transform explosion;
	public Transform particles;

	void Explosion()
	{
		explosion.GetComponent<Animator>().enabled = true;
		GameAudio.playSound("explosion");
	}

	void PlaySound(string name)
	{
		GameAudio.playSound(name);
	}
}
