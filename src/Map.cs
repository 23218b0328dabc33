/*
 * Builds an endless vertical column of map parts. Awake stacks four parts upward from the origin.
 * After the intro, Update spawns one part above the newest whenever the top player comes within 5
 * units of it. Once more than partsMax parts exist, the lowest is destroyed, and the deadly
 * herrings are pulled up to it if they lag below.
 */
using System.Collections.Generic;
using UnityEngine;

public class Map : Singleton<Map> {

	public GameObject[] mapPartsPrefabs;
	public int[] partsProbability;
	public int partsMax = 5;
	public float partHeight = 15.44f;
	public float herringsBaseSpeed = 12.0f;
	public Transform deadlyHerrings;


	
	/// <summary>
	/// Holds the newest, highest part first and the oldest, lowest part last.
	/// </summary>
	LinkedList<Transform> currentParts = new LinkedList<Transform>();

	static public bool intro = true;

	int lastGeneratedIndex = -1;

	void Awake()
	{
		GeneratePart(new Vector3(0,0,0),0);
		GeneratePart(new Vector3(0,partHeight),1);
		GeneratePart(new Vector3(0, 2 * partHeight),1);
		GeneratePart(new Vector3(0, 3 * partHeight),1);
	}

	void Update()
	{
		if(intro)
			return;
		if(Players.instance.players.Length <= 0)
			return;

		float topPlayerY = Players.instance.topPlayer.position.y + 5;

		if(currentParts.First.Value.position.y<topPlayerY)
			GeneratePart(currentParts.First.Value.position + new Vector3(0, partHeight));
	}

	void GeneratePart(Vector3 position, int forcedIndex = -1)
	{
		if(forcedIndex >= 0)
		{
			lastGeneratedIndex = forcedIndex;
		}
		else
		{
			List<int> partOptions = new List<int>();

			// Builds a weighted pool in which index i appears partsProbability[i] times, skipping
			// the last part so none repeats; weights 1,3,2 after part 1 give the pool 0,2,2.
			for (int i = 0; i < partsProbability.Length; i++) 
			{
				if(i == lastGeneratedIndex)
					continue;

				for (int j = 0; j < partsProbability[i]; j++) 
				{
					partOptions.Add(i);
				}
			}

			lastGeneratedIndex = partOptions[Random.Range(0,partOptions.Count)];

		}



		var part = (Instantiate(mapPartsPrefabs[lastGeneratedIndex], position, new Quaternion()) as GameObject).transform;
		part.parent = transform;
		currentParts.AddFirst(part);
		if(currentParts.Count>partsMax)
			RemoveLast();
	}
	
	void RemoveLast()
	{
		if(deadlyHerrings.position.y < currentParts.Last.Value.position.y)
			deadlyHerrings.position = currentParts.Last.Value.position;

		Destroy(currentParts.Last.Value.gameObject);
		currentParts.RemoveLast();
	}

	public void EngageHerrings()
	{
		deadlyHerrings.rigidbody2D.velocity = new Vector2(0,herringsBaseSpeed);
	}
}
