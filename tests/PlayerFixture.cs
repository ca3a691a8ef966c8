using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The player, started once for all the tests, as the Galaxy is a process-wide singleton: the splash has run and MainScene is built.
/// </summary>
public class PlayerFixture {
	public readonly string startLog;
	public readonly Vector3 startPosition;
	public readonly Vector3 startForward;
	public readonly int splashFrames;

	public PlayerFixture() {
		startLog = run(Player.start);
		// Waits at most 1000 frames for MilkyWay to appear after the splash; the start log keeps
		// all that was printed meanwhile.
		for (int frame = 0; frame < 1000 && !GameObject.Find("MilkyWay"); frame++) startLog += run("frames");
		splashFrames = Time.frameCount;
		var mainCamera = GameObject.Find("Main Camera").transform;
		startPosition = mainCamera.position;
		startForward = mainCamera.rotation * Vector3.forward;
	}

	/// <summary>
	/// Runs the player's commands and gives what it printed.
	/// </summary>
	public static string run(params string[] commands) {
		return run(() => {
			foreach (var command in commands) Player.execute(command);
		});
	}

	public static string run(Action action) {
		var printed = new StringWriter();
		var standardOutput = Console.Out;
		// Output is captured only while the action runs and is put back even when it throws, so a
		// failing test does not swallow later output.
		Console.SetOut(printed);
		try {
			action();
		} finally {
			Console.SetOut(standardOutput);
		}
		return printed.ToString();
	}
}

[CollectionDefinition("Player")]
public class PlayerCollection : ICollectionFixture<PlayerFixture> { }
