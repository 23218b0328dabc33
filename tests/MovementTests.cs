/*
 * Checks movement after the intro's launch: flying by keys and by axis, clinging to and jumping
 * off walls, dashes, the camera's easing and shakes, the tube's growth and the scrolling backdrop.
 * Each test resets the scene with Play.Launched or Play.Start, drives it through typed hold,
 * release, press, axis and wait commands, and reads transforms, velocities and components. The
 * camera checks lean on the view's half height of 4.65 and the tube's part height of 15.44.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Flying, wall cling and jump, dash, camera and shakes, tube growth and backdrop, after the intro's launch.</summary>
public class MovementTests
{
	[Fact]
	public void KeysAndSticksFlyThePlayersAndTheJetpackFollows()
	{
		Play.Launched();
		Play.Run("hold W", "axis Player1Horizontal -1", "wait 2");
		// Holding W flies Player0 up at 2, and a Player1 axis of -1 gives Player1 a velocity of
		// (2, 0). Player0's jetpack turns to 270 degrees, red, at volume 0.3.
		Assert.Equal(new Vector2(0, 2), Play.Get<Rigidbody2D>("Player0").velocity);
		Assert.Equal(new Vector2(2, 0), Play.Get<Rigidbody2D>("Player1").velocity);
		Assert.Equal(270, Play.At("Player0/jetpack").rotation.eulerAngles.z);
		Assert.Equal(Color.red.ToString(), Play.Get<SpriteRenderer>("Player0/jetpack").color.ToString());
		Assert.Equal(0.3f, Play.Get<AudioSource>("Player0/jetpack").volume);
		Play.Run("release W", "axis Player1Horizontal 0", "wait 2");
		Assert.Equal(Vector2.zero, Play.Get<Rigidbody2D>("Player0").velocity);
		Assert.False(Play.Get<ParticleSystem>("Player0/jetpackParticles").enableEmission);
		Assert.Equal(0, Play.Get<AudioSource>("Player0/jetpack").volume);
	}

	[Fact]
	public void FlyingIntoAWallClingsAndTheButtonJumpsOff()
	{
		Play.Launched();
		Play.Run("hold A", "wait 70");
		// Seventy waits of flying left reach the wall at x -4.5, where the player clings; with D
		// then held, the button jumps off at (1.6, 0).
		Assert.Equal(-4.5f, Play.At("Player0").position.x, 2);
		Assert.True(Play.Get<Animator>("Player0/parts").GetBool("walledLeft"));
		Play.Run("release A", "hold D", "press Player0Button");
		Assert.Equal(new Vector2(1.6f, 0), Play.Get<Rigidbody2D>("Player0").velocity);
		Assert.True(Play.Get<ParticleSystem>("Player0/jetpackParticles").enableEmission);
		Play.Run("wait 5");
		Assert.False(Play.Get<Animator>("Player0/parts").GetBool("walledLeft"));
	}

	[Fact]
	public void ADashPushesHarderBelowTheCameraAndEndsHalved()
	{
		Play.Launched();
		Play.Run("hold W", "press Player0Button", "release W");
		Assert.Equal(new Vector2(0, 8), Play.Get<Rigidbody2D>("Player0").velocity);
		Assert.True(Play.Get<Animator>("Player0/parts").GetBool("attacking"));
		Play.Run("wait 25");
		// After 25 waits the dash ends and its speed of 8 is halved to 4.
		Assert.Equal(new Vector2(0, 4), Play.Get<Rigidbody2D>("Player0").velocity);
		Assert.False(Play.Get<Animator>("Player0/parts").GetBool("attacking"));

		// Ten below the camera, the dash is 14 instead of 8.
		Play.At("Player1").position = Camera.main.transform.position - new Vector3(0, 10);
		Play.Run("hold RightArrow", "press Player1Button", "release RightArrow");
		Assert.Equal(new Vector2(14, 0), Play.Get<Rigidbody2D>("Player1").velocity);
	}

	[Fact]
	public void ADashIntoAWallStopsWithASoundAndAShake()
	{
		Play.Launched();
		Play.Run("hold A", "wait 20");
		Play.Run("press Player0Button", "release A");
		int frames = 0;
		// Waits one at a time until the wall sound prints, giving up after about 30 so the test
		// cannot loop forever.
		while (!Play.Run("wait 1").Contains("sound sciana at") && frames++ < 30) { }
		Assert.False(Play.Get<Animator>("Player0/parts").GetBool("attacking"));
		Play.Run("wait 1");
		Assert.NotEqual("(0.00, 0.00)", Play.At("Main Camera").localPosition.ToString());
		Play.Run("wait 8");
		// The shake has ended 8 waits later; ToString rounds to two decimals, so tiny residues
		// compare as zero.
		Assert.Equal("(0.00, 0.00)", Play.At("Main Camera").localPosition.ToString());
	}

	[Fact]
	public void TheCameraEasesToThePlayersAboveTheHerringsUnlessTimeIsSlowed()
	{
		Play.Launched();
		Transform container = Play.At("cameraContainer");
		Play.At("Player0").position = new Vector3(-2, 60);
		Play.At("Player1").position = new Vector3(2, 40);
		Vector3 from = container.position;
		Play.Run("wait 1");
		// The target is the players' middle y, 50, and each wait covers a fifth of the gap: from
		// 10 the container would go to 18.
		Assert.Equal(from.y + (50 - from.y) / 5, container.position.y, 3);
		Play.Run("wait 60");
		Assert.Equal(new Vector2(0, 50), (Vector2)container.position);
		Assert.Equal(15, Camera.main.orthographicSize, 3);

		Play.At("deadlyHerrings").position = new Vector3(0, 48);
		Play.Get<Rigidbody2D>("deadlyHerrings").velocity = Vector2.zero;
		Time.timeScale = 0.5f;
		Play.Run("wait 5");
		// With time slowed, the container stays at 50 despite the herrings below.
		Assert.Equal(50, container.position.y, 3);
		Time.timeScale = 1;
		Play.Run("wait 60");
		// At normal time it settles 4.65 above the herrings at 48, so the view's bottom edge sits
		// on them.
		Assert.Equal(48 + 4.65f, container.position.y, 3);
	}

	[Fact]
	public void ShakesAddUpAndAreDroppedWhenTheyEnd()
	{
		Play.Launched();
		Transform camera = Play.At("Main Camera");
		ShakeControl.Shake(new RotationShake(10, 0.1f, false));
		ShakeControl.Shake(new DirectionShake(new Vector2(1, 0), 0.1f, 0.1f));
		Play.Run("wait 5");
		Assert.Equal(1, camera.localPosition.x, 3);
		float angle = camera.localRotation.eulerAngles.z;
		// Euler angles run 0 to 360, so a tilt within 5 either way shows as up to 5 or from 355.
		Assert.True(angle <= 5 || angle >= 355);
		Play.Run("wait 8");
		Assert.Equal(0, camera.localRotation.eulerAngles.z);
		Assert.Equal(0, camera.localPosition.x, 3);
	}

	[Fact]
	public void TheTubeGrowsAboveTheTopPlayerAndLiftsTheHerrings()
	{
		Play.Launched();
		Transform map = Play.At("Map"), herrings = Play.At("deadlyHerrings");
		Play.At("Player0").position = new Vector3(-2, 200);
		for (int frame = 0; frame < 12; frame++)
		{
			Play.Run("wait 1");
			Assert.True(map.childCount <= 5);
		}
		string[] parts = Enumerable.Range(0, map.childCount).Select(i => map.GetChild(i).name).ToArray();
		Assert.InRange(map.GetChild(4).position.y, 205, 205 + 15.44f);
		Assert.DoesNotContain("part0(Clone)", parts);
		Assert.All(parts.Zip(parts.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
		// The herrings sit one part height, 15.44, below the lowest part.
		Assert.Equal(map.GetChild(0).position.y - 15.44f, herrings.position.y, 1);
	}

	[Fact]
	public void TheBackdropFollowsTheCameraAndScrollsAgainstThePlayers()
	{
		// A third player in the array is let go at start and counts for nothing.
		Play.Start();
		// The extra player is added after Start but before the skip releases the players.
		Players.instance.players = Players.instance.players.Append(((GameObject)Object.Instantiate(Engine.Find("Player1"))).transform).ToArray();
		Play.Skip();
		Play.Run("wait 30");
		Play.Run("hold W", "hold UpArrow", "hold LeftArrow", "wait 2");
		Assert.Equal(new Vector2(0, -4), Play.Get<Rigidbody2D>("background0").velocity);
		Assert.Equal(new Vector2(0, -4), Play.Get<Rigidbody2D>("background1").velocity);
		Assert.Equal((Vector2)Play.At("cameraContainer").position, (Vector2)Play.At("MapSpace").position);
		// The map space scales with the camera as size over 4.65, so a size of 4.65 gives 1.
		Assert.Equal(Camera.main.orthographicSize / 4.65f, Play.At("MapSpace").localScale.x, 3);
		Play.At("background0").position = Camera.main.transform.position - new Vector3(0, 30);
		Play.Run("wait 1");
		// A background 30 below the camera is moved to 19 above the other.
		Assert.Equal(Play.At("background1").position.y + 19, Play.At("background0").position.y, 3);
	}
}
