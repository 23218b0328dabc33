/*
 * Spawns blood particle prefabs, red or green, attaches them to a given transform and fires one
 * burst of each.
 */
using UnityEngine;

public class Spawner : Singleton<Spawner>
{
	
	public Transform garbage;

	public GameObject bloodRedParticlesDirectional;
	public GameObject bloodGreenParticlesDirectional;
	public GameObject bloodRedParticlesExplosion;
	public GameObject bloodGreenParticlesExplosion;

	public void SingleBloodSpread(Vector2 pos, Transform parent, Vector2 direction, bool green) {
		GameObject part = green ? bloodGreenParticlesDirectional : bloodRedParticlesDirectional;
		Transform spawned = (Instantiate(part) as GameObject).transform;
		// The angle is made negative when direction.y is below zero, the opposite of Player's sign
		// rule.
		float angle = Vector2.Angle(new Vector2(1, 0), direction);
		if (direction.y < 0) angle = -angle;
		spawned.position = pos;
		spawned.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		// The parent is set after the world position and rotation, so the blood stays where it was
		// placed and then moves with the hit part.
		spawned.parent = parent;
		spawned.GetComponent<BloodParticlesEmitter>().SingleEmission();
	}

	public void SingleBloodExplosion(Vector2 pos, Transform parent, bool green) {
		GameObject part = green ? bloodGreenParticlesExplosion : bloodRedParticlesExplosion;
		Transform spawned = (Instantiate(part) as GameObject).transform;
		spawned.position = pos;
		spawned.parent = parent;
		spawned.GetComponent<BloodParticlesEmitter>().SingleEmission();
	}
}
