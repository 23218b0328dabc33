using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part that the scene files and project settings would do: builds each scene in code, with the
/// objects, components and fields that the scripts read, the layer names and the layer collision matrix.
/// Art is a blank placeholder: a Sprite with a name.
/// </summary>
public static class Scenes
{
	static Dictionary<string, AudioClip> clips;

	public static void Register()
	{
		Engine.scenes["splash"] = () => Make("splash").AddComponent<SplashScreen>();
		Engine.scenes["gameplay"] = Gameplay;
		Engine.scenes["outro"] = Outro;
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, int layer = 0, string tag = "Untagged")
	{
		var o = new GameObject(name) { layer = layer, tag = tag };
		o.transform.parent = parent?.transform;
		o.transform.localPosition = new Vector3(x, y);
		return o;
	}

	static BoxCollider2D Box(GameObject o, float width, float height, bool trigger = false)
	{
		var box = o.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static Rigidbody2D Body(GameObject o)
	{
		var body = o.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		return body;
	}

	static SpriteRenderer Art(GameObject o, string sprite, float width = 1, float height = 1)
	{
		var renderer = o.AddComponent<SpriteRenderer>();
		renderer.sprite = sprite == null ? null : new Sprite { name = sprite };
		renderer.size = new Vector2(width, height);
		return renderer;
	}

	static AudioSource Sound(GameObject o, string clip, bool playOnAwake, float volume = 1)
	{
		clips = clips ?? Resources.LoadAll<AudioClip>("Audio/").ToDictionary(c => c.name);
		var source = o.AddComponent<AudioSource>();
		source.clip = clips[clip];
		source.playOnAwake = playOnAwake;
		source.volume = volume;
		return source;
	}

	static GameObject Particles(string name, GameObject parent, bool emission = true)
	{
		GameObject o = Make(name, parent);
		o.AddComponent<ParticleSystem>().enableEmission = emission;
		o.AddComponent<Renderer>();
		return o;
	}

	static void Gameplay()
	{
		Engine.layerNames[8] = "player";
		for (int i = 0; i < 4; i++)
		{
			Engine.layerNames[9 + i] = "player" + i + "parts";
			Physics2D.IgnoreLayerCollision(0, 9 + i);
		}
		// Doors meet the players and their parts; the herrings' own layer meets only the players' own colliders,
		// so that hazards and walls meet only those and a falling door or the rising herrings pass through the map.
		Engine.layerNames[13] = "door";
		Physics2D.IgnoreLayerCollision(0, 13);
		Engine.layerNames[14] = "herrings";
		for (int i = 0; i < 32; i++)
			if (i != 8) Physics2D.IgnoreLayerCollision(14, i);

		GameObject cameraContainer = Make("cameraContainer", null, 0, 5);
		GameObject mainCamera = Make("Main Camera", cameraContainer, tag: "MainCamera");
		mainCamera.AddComponent<Camera>().orthographicSize = 4.65f;
		mainCamera.AddComponent<ShakeControl>();
		mainCamera.AddComponent<CameraBounds>();

		Make("GameAudio").AddComponent<GameAudio>();
		GameObject garbage = Make("garbage");
		GameObject prefabs = Make("prefabs");
		prefabs.SetActive(false);

		var spawner = Make("Spawner").AddComponent<Spawner>();
		spawner.garbage = garbage.transform;
		GameObject[] blood = new[] { "blood red directional", "blood green directional", "blood red explosion", "blood green explosion" }.Select(n =>
		{
			GameObject b = Particles(n, prefabs);
			b.AddComponent<BloodParticlesEmitter>();
			return b;
		}).ToArray();
		spawner.bloodRedParticlesDirectional = blood[0];
		spawner.bloodGreenParticlesDirectional = blood[1];
		spawner.bloodRedParticlesExplosion = blood[2];
		spawner.bloodGreenParticlesExplosion = blood[3];

		var players = Make("Players").AddComponent<Players>();
		players.defaultMaterial = new PhysicsMaterial2D { name = "default" };
		players.hurtedMaterial = new PhysicsMaterial2D { name = "hurted" };
		players.frozenBlock = Make("frozenBlock", prefabs);
		Art(players.frozenBlock, "ice block", 1.5f, 2.5f);
		players.cameraContainer = cameraContainer.transform;
		players.players = new[] { Player(0, players.defaultMaterial), Player(1, players.defaultMaterial) };

		// Players come before Map, so that its Update finds the top player already picked.
		GameObject mapObject = Make("Map");
		var map = mapObject.AddComponent<Map>();
		Sound(mapObject, "music", false);
		map.partsProbability = new[] { 0, 2, 1, 1, 1, 1, 1 };
		map.mapPartsPrefabs = Enumerable.Range(0, 7).Select(i => MapPart(i, prefabs, map.partHeight)).ToArray();

		GameObject herrings = Make("deadlyHerrings", null, 0, -60, 14);
		Body(herrings);
		Box(herrings, 9, 2);
		herrings.AddComponent<Herrings>();
		map.deadlyHerrings = herrings.transform;

		GameObject space = Make("MapSpace");
		var mapSpace = space.AddComponent<MapSpace>();
		mapSpace.background0 = Background("background0", space, 0).transform;
		mapSpace.background1 = Background("background1", space, 19).transform;

		GameObject intro = Make("Intro");
		intro.AddComponent<IntroScript>();
		Sound(intro, "narrator", true);
		intro.AddComponent<Animator>().AddEvent(1, "PlaySound", "kibice");
		Sound(Make("intro kibice bottom", intro), "kibice", true);
	}

	static void Outro()
	{
		Make("GameAudio").AddComponent<GameAudio>();
		GameObject outro = Make("Outro"), explosion = Make("explosion");
		var outroScript = outro.AddComponent<OutroScript>();
		outro.AddComponent<Animator>().AddEvent(1, "Explosion");

		var animator = explosion.AddComponent<Animator>();
		animator.enabled = false;
		animator.AddEvent(0.5f, "PlaySound", "sledzie");
		animator.AddEvent(1, "HideMoonAndPlayer");
		animator.AddEvent(2, "Herrings");
		var script = explosion.AddComponent<OutroExplosionScript>();
		Sound(explosion, "sledzie", true, 0);
		script.winner = Make("winner").transform;
		Art(script.winner.gameObject, null);
		script.moon = Make("moon", null, 0, -3).transform;
		Art(script.moon.gameObject, "moon");
		script.particles = Particles("particles", null, false).transform;
		script.winner0Sprite = new Sprite { name = "winner 0" };
		script.winner1Sprite = new Sprite { name = "winner 1" };
		script.moonAfterSprite = new Sprite { name = "moon after" };
		outroScript.explosion = explosion.transform;
		outroScript.particles = script.particles;
	}

	static GameObject Background(string name, GameObject space, float y)
	{
		GameObject o = Make(name, space, 0, y);
		Art(o, "space", 20, 20);
		Body(o);
		return o;
	}

	/// <summary>A part of the tube, 15.44 high from its base, walls tagged "map" on both sides; 2 to 6 carry a hazard.</summary>
	static GameObject MapPart(int index, GameObject prefabs, float height)
	{
		GameObject part = Make("part" + index, prefabs);
		Box(Make("wallLeft", part, -5.5f, height / 2, tag: "map"), 1, height);
		Box(Make("wallRight", part, 5.5f, height / 2, tag: "map"), 1, height);
		float middle = height / 2;
		if (index == 0) Box(Make("floor", part, 0, 0.25f, tag: "map"), 10, 0.5f);
		if (index == 2)
		{
			GameObject asteroid = Make("asteroid", part, 0, middle);
			Art(asteroid, "asteroid", 1.5f, 1.5f);
			Box(asteroid, 1.5f, 1.5f);
			var element = asteroid.AddComponent<AsteroidElement>();
			element.start = Make("start", asteroid, 3).transform;
			element.end = Make("end", asteroid, -3).transform;
		}
		if (index == 3)
		{
			GameObject door = Make("door", part, 0, middle, 13);
			Body(door);
			Box(door, 9.8f, 0.5f);
			door.AddComponent<DoorElement>();
		}
		if (index == 4) Box(Make("eel tongue", part, -3, middle), 4, 0.6f).gameObject.AddComponent<EelTongueElement>();
		if (index == 5) Box(Make("frozen", part, 2.5f, middle), 5, 1, true).gameObject.AddComponent<FrozenHereElement>();
		if (index == 6) Box(Make("sucker", part, -2, middle), 6, 3, true).gameObject.AddComponent<SuckerElement>();
		return part;
	}

	static Transform Player(int index, PhysicsMaterial2D material)
	{
		GameObject o = Make("Player" + index, null, 4 * index - 2, 5, 8);
		var player = o.AddComponent<Player>();
		player.playerIndex = index;
		Body(o).mass = 1.25f;
		Box(o, 1, 2).sharedMaterial = material;

		GameObject parts = Make("parts", o);
		parts.AddComponent<Animator>();
		player.partsContainer = parts.transform;
		foreach (var (name, tag, x, y, width, height) in new[] {
			("head", "head", 0f, 0.7f, 0.4f, 0.4f), ("body", "body", 0f, 0.1f, 0.4f, 0.6f),
			("handR", "limb", 0.4f, 0.1f, 0.3f, 0.3f), ("handL", "limb", -0.4f, 0.1f, 0.3f, 0.3f),
			("legs", "limb", 0f, -0.5f, 0.4f, 0.4f) })
		{
			GameObject part = Make(name, parts, x, y, 9 + index, tag);
			Art(Make("armor", part, 0, 0, 9 + index), "armor " + name, width, height);
			Art(part, name + index, width, height);
			Box(part, width, height);
			part.AddComponent<PlayerPart>();
			if (name == "handR") player.fist = part.transform;
		}

		GameObject jetpack = Make("jetpack", o, 0, -0.2f);
		Art(jetpack, "jetpack");
		Sound(jetpack, "jetpack", true);
		player.jetpack = jetpack.transform;
		player.jetpackParticles = Particles("jetpackParticles", o).transform;
		player.smokeParticles = Particles("smokeParticles", o).transform;
		player.jetpackParticles.gameObject.AddComponent<JetpackParticlesEmitter>();
		player.smokeParticles.gameObject.AddComponent<JetpackParticlesEmitter>();
		player.wallLeftIndicator = Make("wallLeft", o, -0.55f).transform;
		player.wallRightIndicator = Make("wallRight", o, 0.55f).transform;
		GameObject text = Make("text", o, 0, 1.5f);
		Art(text, null, 3, 1);
		player.textPlacement = text.transform;

		player.aimForTheHead = new Sprite { name = "aim for the head" };
		player.chowder = new Sprite { name = "chowder" };
		player.cryosleep = new Sprite { name = "cryosleep" };
		player.headshot = new Sprite { name = "headshot" };
		return o.transform;
	}
}
