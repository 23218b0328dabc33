/*
 * The outro scene shows the winner chosen by the static winnerIndex. Once Herrings has run, either
 * player's button resets Map.intro and reloads the gameplay scene.
 */
using UnityEngine;

public class OutroExplosionScript : MonoBehaviour 
{
	static public int winnerIndex = 0;
	public Transform winner, moon, particles;
	public Sprite winner0Sprite, winner1Sprite;
	public Sprite moonAfterSprite;

	bool canRestart = false;

	void Awake()
	{
		// Indices other than 0 and 1 keep the sprite already set in the scene.
		if(winnerIndex==0)
			winner.GetComponent<SpriteRenderer>().sprite = winner0Sprite;
		else if(winnerIndex == 1)
			winner.GetComponent<SpriteRenderer>().sprite = winner1Sprite;
	}

	void Update()
	{
		if(canRestart)
		{
			if(Input.GetButtonDown("Player0Button") || Input.GetButtonDown("Player1Button"))
			{	
				Map.intro = true;
				Application.LoadLevel("gameplay");
			}
		}
	}

	void HideMoonAndPlayer()
	{
		Destroy(winner.gameObject);
		moon.GetComponent<SpriteRenderer>().enabled = false;
	}

	void Herrings()
	{
		particles.particleSystem.enableEmission = true;
		audio.volume = 1.0f;
		canRestart = true;
		// Re-enables the moon renderer that HideMoonAndPlayer turned off, now with the after
		// sprite.
		var spriteRenderer = moon.GetComponent<SpriteRenderer>();
		spriteRenderer.enabled = true;
		spriteRenderer.sprite = moonAfterSprite;
	}

	void PlaySound(string name)
	{
		GameAudio.playSound(name);
	}
}
