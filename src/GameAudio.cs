/*
 * Keeps every AudioClip found under the Resources Audio folder in a table keyed by clip name, and
 * plays clips by name as one-shot sounds at a world point or at the main camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameAudio :  Singleton<GameAudio>
{
	Dictionary<string,AudioClip> sounds;

	void Start () 
	{
		sounds = new Dictionary<string,AudioClip>();

		var loadSounds = Resources.LoadAll<AudioClip>("Audio/");

		foreach(AudioClip clip in loadSounds)
		{
			// Dictionary.Add throws on a repeated key, so two clips with the same name end the
			// loading loop.
			sounds.Add(clip.name,clip);
		}
	}

	public static void playSound(string name)
	{
		Vector2 camPos;

		if(Camera.main != null && Camera.main.transform != null)
			camPos = Camera.main.transform.position;
		else
			camPos = new Vector2(0,0);

		playSound(name,camPos);
	}
	
	public static void playSound(string name, Vector2 pos)
	{
		
		if(!instance.sounds.ContainsKey(name))
		{
			Debug.Log("nie ma takiego dzwieku: " + name);
			return;
		}
		
		AudioSource.PlayClipAtPoint(instance.sounds[name],pos);
	}
}
