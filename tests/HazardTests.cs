/*
 * Checks the hazards of map parts 2 to 6 by instantiating each part straight above the launched
 * players and moving a player onto it by hand. Hazard places the part so its middle is 4 above
 * Player0, 7.72 being half of the 15.44 step between tube parts, and returns the named child.
 */
using UnityEngine;
using Xunit;

/// <summary>The hazards of map parts 2 to 6, each placed across the players' way as Map places its parts.</summary>
public class HazardTests
{
	/// <summary>After the launch: map part `index` with its middle just above the players; returns the hazard.</summary>
	static Transform Hazard(int index, string name)
	{
		Play.Launched();
		float middle = Play.At("Player0").position.y + 4;
		// Example: Player0 at y 20 gives a middle of 24 and a part origin at 24 - 7.72 = 16.28.
		var part = (GameObject)Object.Instantiate(Map.instance.mapPartsPrefabs[index], new Vector3(0, middle - 7.72f), new Quaternion());
		return part.transform.FindChild(name);
	}

	[Fact]
	public void TheAsteroidSwingsSpinningAndBouncesAPlayerAway()
	{
		Transform asteroid = Hazard(2, "asteroid");
		Assert.Equal(3, asteroid.position.x, 3);
		Play.Run("wait 10");
		Assert.Equal(2, asteroid.position.x, 1);
		Assert.NotEqual(0, asteroid.rotation.eulerAngles.z);
		Play.Run("wait 65");
		Assert.Equal(-1.5f, asteroid.position.x, 0);

		// Hit from 1.7 below, the player is knocked down at 16 with spin 1000 and shocked; of
		// three presses, only two print the failed-jetpack sound.
		Play.At("Player0").position = asteroid.position - new Vector3(0, 1.7f);
		Play.Run("wait 1");
		Assert.Equal(-16, Play.Get<Rigidbody2D>("Player0").velocity.y, 3);
		Assert.Equal(1000, Play.Get<Rigidbody2D>("Player0").angularVelocity);
		Assert.Equal("hurted", Play.Get<Collider2D>("Player0").sharedMaterial.name);
		Assert.Equal(2, Play.Run("press Player0Button", "press Player0Button", "press Player0Button").Split("jetpack not").Length - 1);
	}

	[Fact]
	public void APartHittingTheDoorDropsItOnceButThePlayersOwnColliderDoesNot()
	{
		Transform door = Hazard(3, "door");
		door.position = Play.At("Player0").position + new Vector3(2, 1.3f);
		Play.Run("hold W", "wait 3");
		// Untouched for 3 waits the door hangs with gravity scale 0; within 5 more it is hit,
		// sounds and falls with gravity scale 2.
		Assert.Equal(0, door.rigidbody2D.gravityScale);
		string printed = Play.Run("wait 5");
		Assert.Contains("sound brama", printed);
		Assert.Equal(2, door.rigidbody2D.gravityScale);
		// Put back in the way and stopped, the dropped door makes no second sound.
		door.position = Play.At("Player0").position + new Vector3(2, 0.7f);
		door.rigidbody2D.velocity = Vector2.zero;
		Assert.DoesNotContain("brama", Play.Run("wait 5"));
	}

	[Fact]
	public void TheEelTongueBouncesEveryTimeButBoingsOnceASecond()
	{
		Transform tongue = Hazard(4, "eel tongue");
		Transform player = Play.At("Player0");
		// Each Touch zeroes the velocity and sets the player 1 right and 1.2 below the tongue, so
		// every call is the same contact.
		string Touch()
		{
			player.rigidbody2D.velocity = Vector2.zero;
			player.position = tongue.position + new Vector3(1, -1.2f);
			return Play.Run("wait 1");
		}
		Assert.Contains("sound boing jezyk", Touch());
		Assert.Equal(-16, player.rigidbody2D.velocity.y, 3);
		Play.Run("wait 1");
		// One wait later the bounce repeats silently; after 50 more waits the sound returns.
		Assert.DoesNotContain("boing", Touch());
		Assert.Equal(-16, player.rigidbody2D.velocity.y, 3);
		Play.Run("wait 50");
		Assert.Contains("sound boing jezyk", Touch());
	}

	[Fact]
	public void TheFrozenZoneFreezesAPlayerWholeInAnIceBlock()
	{
		Transform zone = Hazard(5, "frozen");
		Play.At("Player1").position = zone.position;
		string printed = Play.Run("wait 1");
		Assert.Contains("sound zamarzanie 1", printed);
		Assert.Contains("sound cryo-sleep!", printed);
		Assert.Equal("cryosleep", Play.Get<SpriteRenderer>("Player1/text").sprite.name);
		Assert.NotNull(Engine.Find("Player1/frozenBlock(Clone)"));
		Assert.InRange(Play.Get<Rigidbody2D>("Player1").angularVelocity, -50, 50);
		// Unlike a herring death, the frozen player vanishes after 140 waits with no explosion and
		// no garbage head.
		printed = Play.Run("wait 140");
		Assert.Null(Engine.Find("Player1"));
		Assert.DoesNotContain("explosion", printed);
		Assert.Null(Engine.Find("garbage/head"));
	}

	[Fact]
	public void TheSuckerPullsPlayersFromItsFarSideOnly()
	{
		Transform sucker = Hazard(6, "sucker");
		Play.At("Player0").position = sucker.position + new Vector3(1, 0);
		Play.At("Player1").position = sucker.position - new Vector3(1.5f, 0);
		Play.Run("wait 1");
		// Player0, 1 to the sucker's right, is pulled left at 0.8 and hurt; Player1, 1.5 to its
		// left, stays still.
		Assert.Equal(new Vector2(-0.8f, 0), Play.Get<Rigidbody2D>("Player0").velocity);
		Assert.True(Play.Get<Animator>("Player0/parts").GetBool("hurted"));
		Assert.Equal(Vector2.zero, Play.Get<Rigidbody2D>("Player1").velocity);
		Play.Run("wait 2");
		Assert.Equal(-1.6f, Play.Get<Rigidbody2D>("Player0").velocity.x, 3);
	}
}
