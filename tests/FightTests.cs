/*
 * Checks the fight rules after the intro's launch by placing the players by hand and reading
 * printed sounds, velocities, materials, animator flags and sprites. Punch stops Player1, sets
 * Player0 at a fixed offset from it and runs a rightward dash, so every hit starts from the same
 * geometry. Each test starts with Play.Launched or Play.Start, which release the inputs, reset the
 * time scale and reload the scene. The outro test also sets the static
 * OutroExplosionScript.winnerIndex before loading.
 */
using UnityEngine;
using Xunit;

/// <summary>Hand hits, armour, blood, shock recovery, headshots, herrings, death, the winner and the outro.</summary>
public class FightTests
{
	/// <summary>Player0 dashes its right hand into Player1's left hand, up and right into it when rising, or into its head when high.</summary>
	static string Punch(bool high = false, bool rising = false)
	{
		Play.Get<Rigidbody2D>("Player1").velocity = Vector2.zero;
		// Level punch: 1.2 to the left of Player1. Rising punch: also 0.3 below. High punch: 0.85
		// left and 0.6 up, by the head.
		Play.At("Player0").position = Play.At("Player1").position + (high ? new Vector3(-0.85f, 0.6f) : new Vector3(-1.2f, rising ? -0.3f : 0));
		// In a rising punch W is held before the button so the dash goes up and right; both keys
		// are released after it so none stays held into the next step.
		return Play.Run(rising ? "hold W" : "release W", "hold D", "press Player0Button", "release D", "release W", "wait 1");
	}

	[Fact]
	public void AHandHitBreaksArmourThenDrawsBloodWithDoubleDamage()
	{
		Play.Launched();
		Assert.Contains("sound armorBreak", Punch());
		Assert.NotNull(Play.Get<Rigidbody2D>("garbage/armor"));
		Assert.NotNull(Play.Get<BoxCollider2D>("garbage/armor"));
		// The first hit knocks Player1 to (3.2, 0) with a spin of 200; the second, drawing blood,
		// doubles this to 6.4.
		Assert.Equal(new Vector2(3.2f, 0), Play.Get<Rigidbody2D>("Player1").velocity);
		Assert.Equal(200, Play.Get<Rigidbody2D>("Player1").angularVelocity);
		Assert.Equal("hurted", Play.Get<Collider2D>("Player1").sharedMaterial.name);
		Assert.False(Play.Get<Animator>("Player0/parts").GetBool("attacking"));
		Play.Run("wait 1");
		Assert.NotEqual(0, Play.At("Main Camera").localPosition.magnitude);

		Assert.Contains("sound krwawy cios", Punch());
		Assert.Equal("blood green directional(Clone)", Play.At("Player1/parts/handL").GetChild(0).name);
		Assert.Equal(new Vector2(6.4f, 0), Play.Get<Rigidbody2D>("Player1").velocity);

		// An upward blow sprays the blood back down along it.
		Punch(rising: true);
		// Child 1 is the blood of this third punch, child 0 being the second punch's.
		Assert.Equal(225, Play.At("Player1/parts/handL").GetChild(1).rotation.eulerAngles.z, 0);
	}

	[Fact]
	public void AHandOutsideADashDoesNoDamage()
	{
		Play.Launched();
		Play.At("Player0").position = Play.At("Player1").position + new Vector3(-1, 0);
		Assert.DoesNotContain("armorBreak", Play.Run("wait 5"));
		Assert.Equal(Vector2.zero, Play.Get<Rigidbody2D>("Player1").velocity);
	}

	[Fact]
	public void EachPressWhileShockedSpendsAClickUntilThePlayerRecovers()
	{
		Play.Launched();
		Punch();
		Play.Get<Rigidbody2D>("Player1").velocity = Vector2.zero;
		string printed = Play.Run("hold LeftArrow", "press Player1Button", "press Player1Button", "press Player1Button", "press Player1Button");
		// Splitting on the sound and subtracting one counts its occurrences: one per press while
		// shocked.
		Assert.Equal(4, printed.Split("sound jetpack not").Length - 1);
		Assert.True(Play.Get<ParticleSystem>("Player1/smokeParticles").enableEmission);
		Assert.Equal(-3.2f, Play.Get<Rigidbody2D>("Player1").velocity.x, 3);
		Assert.True(Play.Get<Animator>("Player1/parts").GetBool("hurted"));

		// The fifth press recovers the player: upright, no spin, default material, hurted flag
		// off.
		Assert.DoesNotContain("jetpack not", Play.Run("press Player1Button"));
		Assert.Equal(0, Play.At("Player1").rotation.eulerAngles.z);
		Assert.Equal(0, Play.Get<Rigidbody2D>("Player1").angularVelocity);
		Assert.Equal("default", Play.Get<Collider2D>("Player1").sharedMaterial.name);
		Assert.False(Play.Get<Animator>("Player1/parts").GetBool("hurted"));
	}

	[Fact]
	public void ASecondHitOnTheHeadIsAHeadshot()
	{
		Play.Launched();
		Assert.DoesNotContain("headshot!", Punch(true));
		// The first head hit gives no headshot; only the repeated one does.
		string printed = Punch(true);
		Assert.Contains("sound headshot!", printed);
		Assert.Contains("sound 1damage", printed);
		Assert.Equal("headshot", Play.Get<SpriteRenderer>("Player1/text").sprite.name);
	}

	[Fact]
	public void TheHerringsTakeOnlyTheFirstPlayerTheyTouch()
	{
		Play.Launched();
		Transform herrings = Play.At("deadlyHerrings");
		herrings.position = Play.At("Player0").position - new Vector3(0, 2.1f);
		string printed = Play.Run("wait 2");
		Assert.Contains("sound chowder!", printed);
		Assert.Contains("sound 0agony", printed);
		Assert.Equal("chowder", Play.Get<SpriteRenderer>("Player0/text").sprite.name);
		// Moved onto Player1 after taking Player0, the herrings must bring no further agony.
		herrings.position = Play.At("Player1").position;
		Assert.DoesNotContain("agony", Play.Run("wait 2"));
	}

	[Fact]
	public void ADeathSlowsTimeZoomsInBlowsThePlayerApartAndTheSurvivorWins()
	{
		Play.Launched();
		// Player0 is lifted 5 so that only Player1 is taken, leaving player 0 as the winner.
		Play.At("Player0").position += new Vector3(0, 5);
		Play.At("deadlyHerrings").position = Play.At("Player1").position - new Vector3(0, 2.1f);
		Play.Run("wait 30");
		// Thirty waits after the touch, time runs at 0.05; after 25 more the camera is zoomed to
		// between 3 and 3.2 and centred within 0.3 of Player1.
		Assert.Equal(0.05f, Time.timeScale);
		Play.Run("wait 25");
		Assert.InRange(Camera.main.orthographicSize, 3, 3.2f);
		Assert.InRange(((Vector2)Play.At("Player1").position - (Vector2)Play.At("cameraContainer").position).magnitude, 0, 0.3f);
		string printed = Play.Run("wait 80");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("sound explosion", printed);
		Assert.Null(Engine.Find("Player1"));
		Assert.NotNull(Engine.Find("garbage/head"));
		Assert.NotNull(Engine.Find("blood green explosion(Clone)"));
		Assert.Equal(0, OutroExplosionScript.winnerIndex);
		// The outro does not load with the explosion but only after 50 more waits.
		Assert.DoesNotContain("level outro", printed);
		Assert.Contains("level outro", Play.Run("wait 50"));
	}

	[Fact]
	public void TheOutroShowsTheWinnerBringsTheHerringsThenRestarts()
	{
		OutroExplosionScript.winnerIndex = 1;
		Play.Start("outro");
		Assert.Equal("winner 1", Play.Get<SpriteRenderer>("winner").sprite.name);
		string printed = Play.Run("wait 110", "press Player0Button");
		Assert.Contains("sound explosion", printed);
		Assert.Null(Engine.Find("winner"));
		Assert.False(Play.Get<SpriteRenderer>("moon").enabled);
		Assert.DoesNotContain("level gameplay", printed);

		Play.Run("wait 50");
		Assert.True(Play.Get<ParticleSystem>("particles").enableEmission);
		Assert.Equal(1, Play.Get<AudioSource>("explosion").volume);
		Assert.Equal("moon after", Play.Get<SpriteRenderer>("moon").sprite.name);
		// Cleared first so that only the restart can set it back to true.
		Map.intro = false;
		Assert.Contains("level gameplay", Play.Run("press Player1Button"));
		Assert.True(Map.intro);
		Assert.Contains("In a world", Play.Run("wait 1", "look"));
	}
}
