/*
 * Loads the "gameplay" scene as soon as any key is pressed.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	void Start()
	{
	
	}

	void Update()
	{
		if (Input.anyKeyDown) Application.LoadLevel("gameplay");
	}
}
