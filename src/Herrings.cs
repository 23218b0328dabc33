/*
 * Kills the player that first touches it, with the cause herringed; the killed flag makes later
 * collisions do nothing.
 */
using UnityEngine;

public class Herrings : MonoBehaviour {

	bool killed = false;

	void OnCollisionEnter2D(Collision2D col)
	{
		if(!killed)
		{
			col.collider.GetComponent<Player>().DeathBy("herringed");
			killed = true;
		}

	}


}
