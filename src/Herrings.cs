using UnityEngine;

public class Herrings : MonoBehaviour {

	bool hehe = false;

	void OnCollisionEnter2D(Collision2D col)
	{
		// Only the first collision kills; later contacts are ignored.
		if(!hehe)
		{
			col.collider.GetComponent<Player>().DeathBy("herringed");
			hehe = true;
		}

	}


}
