/*
 * Checks the start of the game: the splash, the intro's story, crowd and skip, the named sound
 * lookup, the tube laid out at load and the camera bounds. Each test loads a level with Play.Start
 * and reads printed lines, labels and component values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start: splash, intro and its skip, named sounds, the tube and the camera bounds at load.</summary>
public class StartTests
{
	[Fact]
	public void AnyKeyOnTheSplashLoadsTheGameplay()
	{
		Play.Start("splash");
		Assert.DoesNotContain("level gameplay", Play.Run("wait 3"));
		// Three waits on the splash load nothing; any key then loads gameplay.
		Assert.Contains("level gameplay", Play.Run("press Space"));
	}

	[Fact]
	public void IntroScrollsTheStoryAndHushesTheCrowdAfterTheNarrator()
	{
		Play.Start("splash");
		Assert.Contains("play narrator", Play.Run("press Player1Button"));
		Play.Run("wait 2");
		// The third comma-separated field of the single label is read as its width, which grows as
		// the story scrolls.
		float width = Play.LabelWidth();
		Play.Run("wait 10");
		Assert.True(Play.LabelWidth() > width);
		Assert.Equal(1, Play.Get<AudioSource>("Intro/intro kibice bottom").volume);
		Play.Run("wait 200");
		Assert.Equal(0, Play.Get<AudioSource>("Intro/intro kibice bottom").volume);
		Assert.Contains("triggers {showHerrings}", Engine.Look("Intro"));
	}

	[Fact]
	public void SkippingTheIntroLaunchesThePlayersAndTheHerrings()
	{
		Play.Start();
		Play.Run("hold D", "wait 10");
		// During the intro a held D leaves Player0 where it stands, at (-2, 5).
		Assert.Equal(new Vector2(-2, 5), (Vector2)Play.At("Player0").position);
		string printed = Play.Run("release D", "press Player0Button");
		// Skipping while the narrator speaks stops it and plays the protest sound right after.
		Assert.Contains("stop narrator\nsound no no wait at", printed);
		Assert.Contains("play music", printed);
		Assert.True(Play.Get<Rigidbody2D>("Player0").velocity.y > 0);
		Assert.True(Play.Get<Animator>("Player1/parts").GetBool("attacking"));
		Assert.Equal("aim for the head", Play.Get<SpriteRenderer>("Player1/text").sprite.name);
		Assert.Equal(new Vector2(0, 12), Play.Get<Rigidbody2D>("deadlyHerrings").velocity);
		Assert.Contains("no labels", Play.Run("look"));
		Play.Get<Rigidbody2D>("deadlyHerrings").velocity = Vector2.zero;
		// With the herrings stopped, the caption is still up after 140 waits and cleared by 152.
		Play.Run("wait 140");
		Assert.NotNull(Play.Get<SpriteRenderer>("Player1/text").sprite);
		Play.Run("wait 12");
		Assert.Null(Play.Get<SpriteRenderer>("Player1/text").sprite);
	}

	[Fact]
	public void SkippingAfterTheNarratorSaysNoProtest()
	{
		Play.Start();
		Assert.DoesNotContain("no no wait", Play.Run("wait 200", "press Player1Button"));
	}

	[Fact]
	public void NamedSoundsPlayAtTheCameraOrSayTheyAreMissing()
	{
		Play.Start();
		Play.Run("wait 1");
		// After one wait the sound plays at the camera's position, (0, 5).
		Assert.Equal("sound brama at (0.00, 5.00)", Play.Capture(() => GameAudio.playSound("brama")).Trim());
		Assert.Equal("nie ma takiego dzwieku: nope", Play.Capture(() => GameAudio.playSound("nope")).Trim());
	}

	[Fact]
	public void TheMapHoldsTheStartAndThreeTubesAtLoad()
	{
		Play.Start();
		Transform map = Play.At("Map");
		Assert.Equal(4, map.childCount);
		Assert.Equal(new[] { "part0(Clone)", "part1(Clone)", "part1(Clone)", "part1(Clone)" }, Enumerable.Range(0, 4).Select(i => map.GetChild(i).name));
		// Parts are spaced 15.44 apart: 0, 15.44, 30.88, 46.32.
		Assert.Equal(new[] { 0, 15.44f, 30.88f, 46.32f }, Enumerable.Range(0, 4).Select(i => map.GetChild(i).position.y));
	}

	[Fact]
	public void CameraBoundsComeFromTheMainCamera()
	{
		Play.Start();
		float[] bounds = { CameraBounds.left, CameraBounds.right, CameraBounds.top, CameraBounds.bottom, CameraBounds.width, CameraBounds.height };
		// Rounded to two places: width 12.4 is right minus left and height 9.3 is top minus
		// bottom, around a centre at y 5.
		Assert.Equal(new[] { -6.2f, 6.2f, 9.65f, 0.35f, 12.4f, 9.3f }, bounds.Select(b => (float)System.Math.Round(b, 2)));
	}
}
