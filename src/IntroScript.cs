/*
 * Runs the intro: a narrator clip plays while a text line scrolls in from the right, and
 * afterwards the animator shows the herrings. While Map.intro is set, either player's button cuts
 * the narration short. Engage then ends the intro, unlocks the players, starts the herrings and
 * map music, and hides the text.
 */
using UnityEngine;

public class IntroScript : MonoBehaviour 
{

	int textOffset = 0;
	float textOffsetReal = 0;
	bool showText = true;
	GUIStyle textStyle;

	public float textSpeed = 10;

	static string text = "In a world where nothing makes sense and insanity is king, the aquatic armageddon consumes all of humanity. Merciless cyber-punk herrings devour all that stand in their slippery way. All but two madmen. A pair of nutjobs decides to end their existence with a badass bang. Their poison? A fight to the death in an abbandoned Lunar Tube. What better way to finish it all, than to splatter one's guts over the highway to space?";
	
	void Awake () 
	{
		textStyle = new GUIStyle();
		textStyle.fontSize = 30;
		textStyle.normal.textColor = Color.white;
		textStyle.wordWrap = false;

		// Fires one second after the narrator clip would finish on its own.
		Invoke("AfterNarrator",audio.clip.length+1.0f);
	}

	void AfterNarrator()
	{
		transform.FindChild("intro kibice bottom").audio.volume = 0.0f;
		GetComponent<Animator>().SetTrigger("showHerrings");
	}

	void Update()
	{
		if(Map.intro)
		{
			if(Input.GetButtonDown("Player0Button") || Input.GetButtonDown("Player1Button"))
			{
				if(audio.isPlaying)
				{
					audio.Stop();
					GameAudio.playSound("no no wait");
				}

				Engage();
			}
		}

		// The text offset grows by textSpeed pixels per second and is rounded to whole pixels for
		// the label.
		textOffsetReal += Time.deltaTime * textSpeed;
		textOffset = Mathf.RoundToInt(textOffsetReal);
	}

	void OnGUI()
	{
		if(!showText)
			return;

		// The label's left edge slides left as its width grows: at offset 100 on a 1280-wide
		// screen it spans x 880 to 980.
		GUI.Label(new Rect(Screen.width - textOffset - 300,30, textOffset, 100),text,textStyle );
	}

	void Engage()
	{
		Map.intro = false;
		Players.instance.UnlockPlayers();
		Map.instance.EngageHerrings();
		Map.instance.audio.Play();
		GetComponent<Animator>().enabled = false;
		showText = false;
	}

	void PlaySound(string name)
	{
		GameAudio.playSound(name);
	}
}
