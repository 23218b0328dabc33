/*
 * Puts this object's particle renderer on the background sorting layer at order 2 when it wakes.
 */
using UnityEngine;

public class GameParticlesEmitter : MonoBehaviour 
{
	void Awake()
	{
		particleSystem.renderer.sortingLayerName = "background";
		particleSystem.renderer.sortingOrder = 2;
	}
}
