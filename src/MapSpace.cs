/*
 * Keeps a two-tile scrolling background behind the camera. Each frame it sits at the camera
 * container minus the camera's local offset and scales with the zoom. Both tiles scroll vertically
 * at twice the players' average speed, opposite to it. A tile that leaves the view is moved past
 * the other to keep the loop going.
 */
using UnityEngine;

public class MapSpace : MonoBehaviour 
{
	public Transform background0;
	public Transform background1;
	public Vector2 scrollVector;
	public Vector3 lastCameraPosition;

	Renderer backgroundRenderer;
	float backgroundHeight;

	void Awake()
	{
		backgroundRenderer = background0.GetComponent<SpriteRenderer>().renderer;
		backgroundHeight = backgroundRenderer.bounds.size.y;
		lastCameraPosition = Players.instance.cameraContainer.position;
	}

	void Update()
	{
		lastCameraPosition = Players.instance.cameraContainer.position;
		backgroundHeight = backgroundRenderer.bounds.size.y;

		transform.position = Players.instance.cameraContainer.position - Camera.main.transform.localPosition;
		
		// Scale is 1 at orthographic size 4.65, and 9.3 gives 2.
		float scale = Camera.main.orthographicSize/4.65f;
		transform.localScale = new Vector3(scale,scale,1);

		scrollVector = -Players.instance.GetAveragePlayerSpeed()*2.0f;

		scrollVector.x = 0;

		background0.rigidbody2D.velocity = scrollVector;
		background1.rigidbody2D.velocity = scrollVector;

		if(scrollVector.y < 0)
		{
			if(background0.position.y < Camera.main.transform.position.y - Camera.main.orthographicSize)
				background0.position = new Vector3(0,background1.position.y + backgroundHeight - 1.0f, 0);

			if(background1.position.y < Camera.main.transform.position.y - Camera.main.orthographicSize)
				background1.position = new Vector3(0,background0.position.y + backgroundHeight - 1.0f, 0);
		}
		else
		{
			if(background0.position.y - backgroundHeight > Camera.main.transform.position.y + Camera.main.orthographicSize)
				background0.position = new Vector3(0,background1.position.y - backgroundHeight + 1.0f, 0);
			
			if(background1.position.y - backgroundHeight > Camera.main.transform.position.y + Camera.main.orthographicSize)
				background1.position = new Vector3(0,background0.position.y - backgroundHeight + 1.0f, 0);

		}
	}
}
