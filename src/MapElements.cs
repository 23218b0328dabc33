/*
 * Collision and trigger behaviours for map pieces. Each acts on the Player component of whatever
 * touches it: bouncing it away, killing it, pulling it sideways, or dropping a door once a player
 * part hits it.
 */
using UnityEngine;

public class AsteroidElement : MonoBehaviour 
{
	
	public float movementSpeed = 5;
	public float rotationSpeed = 300;
	public Transform start, end;
	Vector3 startingPosition, endingPosition;

	Vector3 movementVector;
	Vector3 rotationVector;

	void Awake()
	{
		startingPosition = start.position;
		endingPosition = end.position;
		transform.position = startingPosition;
		// Sets a velocity of movementSpeed units per second along the start-to-end line.
		movementVector = (endingPosition-startingPosition).normalized*movementSpeed;
		rotationVector = new Vector3(0,0,rotationSpeed);
	}

	void Update()
	{
		transform.localPosition += movementVector * Time.deltaTime;
		// The spin is absolute from game start, at rotationSpeed degrees per second.
		transform.localRotation = Quaternion.Euler(rotationVector*Time.time);

		// The reversal tests world x and assumes end lies left of start: moving left past end.x or
		// moving right past start.x flips the direction.
		if(transform.position.x < endingPosition.x && movementVector.x<0)
			movementVector = -movementVector;
		if( transform.position.x > startingPosition.x && movementVector.x > 0)
			movementVector = -movementVector;

	}



	void OnCollisionEnter2D(Collision2D col)
	{
		col.collider.GetComponent<Player>().Bounce( -col.contacts[0].normal );
	}
}


public class DoorElement : MonoBehaviour 
{
	public float destinedGravity = 2.0f;
	bool knockbacked;

	void OnCollisionEnter2D(Collision2D col)
	{
		if(knockbacked)
			return;

		bool rightCollision = false;

		// Only layers named player0parts to player3parts count as a hit.
		for (int i = 0; i < 4; i++) 
		{
			if(LayerMask.LayerToName(col.collider.gameObject.layer) == "player" + i + "parts")
			{
				rightCollision = true;
				break;
			}
		}

		if(rightCollision)
		{
			rigidbody2D.gravityScale = destinedGravity;
			GameAudio.playSound("brama");
			knockbacked = true;
		}
	}
}

public class EelTongueElement : MonoBehaviour 
{
	float soundTimer = 0;

	void Update()
	{
		if(soundTimer>0)
			soundTimer -= Time.deltaTime;
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		col.collider.GetComponent<Player>().Bounce( -col.contacts[0].normal );
		// A one-second cooldown keeps repeated bounces from stacking the sound, while the bounce
		// itself happens every time.
		if(soundTimer <= 0)
		{
			GameAudio.playSound("boing jezyk");
			soundTimer = 1;
		}
	}
}

public class FrozenHereElement : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D collider)
	{
		collider.GetComponent<Player>().DeathBy("frozen");
	}
}


public class SuckerElement : MonoBehaviour 
{
	public bool right;

	void OnTriggerEnter2D(Collider2D collider) 
	{

		bool playerSide = false;

		// Pulls only a collider on the open side, toward the sucker's position: right of the
		// sucker when right is false, and left of it when right is true.
		if(!right)
		{
			if(transform.position.x < collider.transform.position.x)
				playerSide = true;
		}
		if(right)
		{
			if(transform.position.x > collider.transform.position.x)
				playerSide = true;
		}

		if(playerSide)
			collider.GetComponent<Player>().Suck( (transform.position - collider.transform.position).normalized );
	}

	/// <summary>
	/// Entering calls Suck once; staying calls SuckUpdate every physics step with the same side
	/// test and direction.
	/// </summary>
	void OnTriggerStay2D(Collider2D collider)
	{
		bool playerSide = false;
		
		if(!right)
		{
			if(transform.position.x < collider.transform.position.x)
				playerSide = true;
		}
		if(right)
		{
			if(transform.position.x > collider.transform.position.x)
				playerSide = true;
		}
		
		if(playerSide)
			collider.GetComponent<Player>().SuckUpdate( (transform.position - collider.transform.position).normalized );
	}
}
