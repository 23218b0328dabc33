/*
 * Holds the shared tuning values and the list of live players, and drives the camera from them.
 * Each frame the camera's centre and size are set from the highest and lowest player and eased
 * toward those targets. RemovePlayer shrinks the list and, once one player is left, records that
 * player as the winner and loads the "outro" scene a second later.
 */
using UnityEngine;

public class Players : Singleton<Players>
{
	public float cameraMaxSize = 20;
	public float jetpackDuration = 0.5f;
	public float jetpackPower = 500;
	public float wallJumpPower = 100;
	public float suckingForce = 50;
	public float bounceForce = 1000;
	public float floatingSpeed = 2;
	public float hurtedJetpackPower = 50;

	public float headBaseImpact = 1000;
	public float bodyBaseImpact = 500;
	public float limbsBaseImpact = 200;
	public float withoutArmorMultipler = 2;

	public int clicksToUnlockJetpack = 5;
	public int clicksToUnlockSucking = 3;
	public int clicksToUnlockBounce = 3;

	public PhysicsMaterial2D defaultMaterial;
	public PhysicsMaterial2D hurtedMaterial;
	public GameObject frozenBlock;

	public Transform cameraContainer;

	public Transform[] players;
	public Transform topPlayer;
	public Transform bottomPlayer;

	int playersCount;
	SpriteRenderer foregroundDeathRenderer;

	Vector3 camPos;
	float newCameraSize;
	float finalSize;
	float cameraSizeOffset;
	float cameraPosOffset;

	void Start()
	{
		// The match is fixed at two players. Extra entries are destroyed and trimmed from the
		// array.
		playersCount = 2;

		for (int i=0; i<players.Length; i++)
		{
			if (i >= playersCount) Destroy(players[i].gameObject);
		}
		if (players.Length > playersCount) System.Array.Resize(ref players, playersCount);
	}

	void Update()
	{
		if (Map.intro) return;

		if (players.Length <= 0) return;

		topPlayer = players[0];
		bottomPlayer = players[0];

		for (int i=1; i<playersCount; i++)
		{
			if (players[i].position.y > topPlayer.position.y) topPlayer = players[i];
			if (players[i].position.y < bottomPlayer.position.y) bottomPlayer = players[i];
		}

		Vector3 mapLowerBound = Singleton<Map>.instance.deadlyHerrings.position;

		// The camera is centred between the highest and lowest players, with x cut to a quarter
		// and y kept at least 4.65 above the lower bound.
		camPos = (topPlayer.position + bottomPlayer.position) / 2;
		camPos.x /= 4;
		camPos.y = Mathf.Max(camPos.y, mapLowerBound.y + 4.65f);
		camPos.z = -10;

		// The size is half the vertical spread plus 5, limited by the height above the lower bound
		// and at least 4.65. For example, with players at y 10 and 2 and the bound at 0, the size
		// is min(6, 9), which gives 6.
		newCameraSize = Mathf.Abs(topPlayer.position.y - bottomPlayer.position.y) / 2 + 5;
		finalSize = Mathf.Max(4.65f, Mathf.Min((camPos.y - mapLowerBound.y), newCameraSize));

		// During slow motion the targets are still computed but not applied.
		if (Time.timeScale != 1) return;

		cameraPosOffset = Vector3.Distance(cameraContainer.position, camPos);

		// Each frame moves a fifth of the remaining distance and snaps once closer than 0.1.
		if (cameraPosOffset < 0.1f) cameraContainer.position = camPos;
		else if (cameraPosOffset > 0) cameraContainer.position += (camPos - cameraContainer.position) / 5;

		cameraSizeOffset = Mathf.Abs(finalSize - Camera.main.orthographicSize);

		if (cameraSizeOffset < 0.1f) Camera.main.orthographicSize = finalSize;
		else if (cameraSizeOffset > 0) Camera.main.orthographicSize += (finalSize - Camera.main.orthographicSize) / 5;
	}

	public void RemovePlayer(int index)
	{
		Transform[] oldPlayers = new Transform[players.Length];
		for (int i=0; i<players.Length; i++) oldPlayers[i] = players[i];

		// The new array skips the entry at that array position.
		players = new Transform[players.Length-1];
		int k = 0;

		if (players.Length > 0) {
			for (int i=0; i<oldPlayers.Length; i++)
			{
				if (i == index) continue;
				players[k++] = oldPlayers[i];
			}

			playersCount--;

			if (playersCount == 1) {
				OutroExplosionScript.winnerIndex = players[0].GetComponent<Player>().playerIndex;
				// Invoke calls Win one second later, which loads the "outro" scene.
				Invoke("Win", 1);
			}
		}

	}

	void Win()
	{
		Application.LoadLevel("outro");
	}

	public float GetPartImpact(string partName) {
		if (partName == "head") return headBaseImpact;
		if (partName == "body") return bodyBaseImpact;
		return limbsBaseImpact;
	}

	/// <summary>
	/// Returns the mean rigidbody velocity over the listed players, or zero when there are none.
	/// </summary>
	public Vector2 GetAveragePlayerSpeed() {
		if (players.Length <= 0) return new Vector2(0, 0);

		Vector2 sum = new Vector2(0, 0);
		foreach(Transform p in players) {
			sum += p.rigidbody2D.velocity;
		}

		sum /= players.Length;

		return sum;
	}

	/// <summary>
	/// Launches every player upward and shows text 0 for three seconds.
	/// </summary>
	public void UnlockPlayers() {
		Player player;
		foreach(Transform p in players) {
			player = p.GetComponent<Player>();
			player.Engage();
			player.ShowText(0, 3f);
		}
	}

}
