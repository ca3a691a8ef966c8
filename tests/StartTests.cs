/*
 * Checks the running player through a fixture shared by the "Player" test collection: the start-up
 * state it records, the on-screen read-outs, and opening and closing the credits. Tests send
 * command strings to PlayerFixture.run and check the screen text it returns and which scene
 * objects exist.
 */
using UnityEngine;
using Xunit;

[Collection("Player")]
public class StartTests {
	readonly PlayerFixture player;

	public StartTests(PlayerFixture player) { this.player = player; }

	[Fact]
	public void theSplashFadesThenMainSceneStartsAtTheSunLookingAtTheCentreWithTheGalaxyBuilt() {
		Assert.Null(GameObject.Find("Splash"));
		// The bounds are 180 to 1200 frames, which is 3 to 20 seconds at the 60 fps the read-out
		// test expects.
		Assert.InRange(player.splashFrames, 3 * 60, 20 * 60);
		Assert.True(Vector3.Distance(new Vector3(0, -30.5f, 8400), player.startPosition) < 0.01f);
		// The start direction must be the unit vector from the start position to the origin,
		// within 1e-4.
		Assert.True(Vector3.Distance((Vector3.zero - player.startPosition).normalized, player.startForward) < 1e-4f);
		Assert.Matches(@"SpiralArms: \d+ stars", player.startLog);
		Assert.Matches(@"LongBar: \d+ stars, \d+ meshes", player.startLog);
		Assert.Matches(@"ThinDisk: \d+ stars, \d+ meshes", player.startLog);
		Assert.Matches(@"ThickDisk: \d+ stars, \d+ meshes", player.startLog);
		Assert.Matches(@"Dust: \d+ vertices, \d+ mesh", player.startLog);
	}

	[Fact]
	public void theReadOutsShowTheFramesPerSecondAndThePositionInKiloparsecs() {
		// These coordinates must read as 1, 2 and -3.5 kpc, so 1000 units count as one kiloparsec.
		GameObject.Find("Main Camera").transform.position = new Vector3(1000, 2000, -3500);
		var screen = PlayerFixture.run("frames 100", "screen");
		Assert.Contains("60 fps", screen);
		Assert.Equal(Color.green, GameObject.Find("FPS Counter").GetComponent<GUIText>().color);
		Assert.Contains("(X, Y, Z) = (1 kpc, 2 kpc, -3.5 kpc)", screen);
	}

	[Fact]
	public void theInfoButtonOpensTheCreditsAndEscapeClosesThem() {
		var credits = PlayerFixture.run("gui 3dmw_info", "frames", "screen");
		Assert.Contains("Master Science thesis", credits);
		Assert.Contains("OpenData Analytics Group", credits);
		Assert.DoesNotContain("== Settings ==", credits);

		var closed = PlayerFixture.run("key Escape", "frames", "screen");
		Assert.Null(GameObject.Find("Credits"));
		Assert.Null(GameObject.Find("CreditsCamera"));
		Assert.DoesNotContain("Master Science thesis", closed);
		Assert.DoesNotContain("OpenData Analytics Group", closed);
		// The settings heading is missing while the credits are open and comes back once Escape
		// closes them.
		Assert.Contains("== Settings ==", closed);
	}
}
