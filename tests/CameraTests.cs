/*
 * Drives the shared player through text commands and checks the camera. The axes move the main
 * camera, which then settles, and dragging with the rotation activator turns both the camera and
 * the axes gizmo. Key C and moveAnimated fly the camera while its field of view widens and
 * narrows, and clicks in the axes view reorient it. Every test works on the one player that
 * PlayerFixture starts, so a pose left by one test carries into the next, and tests that need a
 * known pose set it first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class CameraTests {
	static string run(params string[] commands) { return PlayerFixture.run(commands); }

	static Transform mainCamera { get { return GameObject.Find("Main Camera").transform; } }
	static Transform axes { get { return GameObject.Find("Axes").transform; } }

	/// <summary>
	/// Rotation applied to +z gives the direction the transform faces.
	/// </summary>
	static Vector3 forward(Transform transform) { return transform.rotation * Vector3.forward; }

	/// <summary>
	/// Runs the frames; the field of view of each.
	/// </summary>
	static List<float> flight(int frames) {
		var fieldsOfView = new List<float>();
		for (int frame = 0; frame < frames; frame++) {
			run("frames");
			fieldsOfView.Add(mainCamera.gameObject.camera.fieldOfView);
		}
		return fieldsOfView;
	}

	[Fact]
	public void theAxesPushTheCameraWhichComesToRestWhenTheyAreZero() {
		var start = mainCamera.position;
		// All three axes held at 1 for 30 frames must carry the camera more than 100 units along
		// each of its own right, up and forward directions.
		run("axis X 1", "axis Y 1", "axis Z 1", "frames 30", "axis X 0", "axis Y 0", "axis Z 0");
		var moved = mainCamera.position - start;
		Assert.True(Vector3.Dot(moved, mainCamera.right) > 100);
		Assert.True(Vector3.Dot(moved, mainCamera.rotation * Vector3.up) > 100);
		Assert.True(Vector3.Dot(moved, forward(mainCamera)) > 100);
		// 300 idle frames let the motion die away; over 10 more frames the camera must move less
		// than 0.01.
		run("frames 300");
		var rest = mainCamera.position;
		run("frames 10");
		Assert.True(Vector3.Distance(rest, mainCamera.position) < 0.01f);
	}

	[Fact]
	public void draggingWithTheRotationActivatorTurnsTheCameraAndTheGizmo() {
		var cameraForward = forward(mainCamera);
		var axesForward = forward(axes);
		run("mouse 512 384", "hold Rotation activator", "frames", "mouse 600 384", "frames 10", "release Rotation activator");
		Assert.True(Vector3.Distance(cameraForward, forward(mainCamera)) > 0.1f);
		Assert.True(Vector3.Distance(axesForward, forward(axes)) > 0.1f);

		cameraForward = forward(mainCamera);
		// Once the activator is released, moving the mouse must leave the camera's facing
		// unchanged.
		run("mouse 700 300", "frames 10");
		Assert.True(Vector3.Distance(cameraForward, forward(mainCamera)) < 1e-5f);
	}

	[Fact]
	public void keyCFliesToTheCentreWideningThenNarrowingTheViewWithNoOtherInputOnTheWay() {
		// From 8000 out on z, key C starts the flight while axis X is held at 1; x staying within
		// 1 shows that the axis input had no effect on the way.
		mainCamera.position = new Vector3(0, 0, 8000);
		run("key C", "axis X 1");
		var fieldsOfView = flight(120);
		Assert.True(Mathf.Abs(mainCamera.position.x) < 1);
		run("axis X 0");
		fieldsOfView.AddRange(flight(480));
		// Over all 600 frames the view must pass 150 degrees and end below 90, with the camera
		// within 500 of the origin.
		Assert.True(fieldsOfView.Max() > 150);
		Assert.True(fieldsOfView.Last() < 90);
		Assert.True(mainCamera.position.magnitude < 500);
	}

	[Fact]
	public void moveAnimatedFliesToAnyPoint() {
		var target = new Vector3(3000, 1000, -2000);
		mainCamera.gameObject.GetComponent<CameraController>().moveAnimated(target);
		Assert.True(flight(600).Max() > 150);
		Assert.True(Vector3.Distance(target, mainCamera.position) < 500);
	}

	[Fact]
	public void theGizmoDrawsThreeColouredCylindersInFrontOfTheAxesCamera() {
		var cylinders = axes.Cast<Transform>().ToList();
		// The gizmo's children, in order, carry red, green and white materials, and each has a
		// non-empty mesh.
		Assert.Equal(new[] { Color.red, Color.green, Color.white }, cylinders.Select(cylinder => cylinder.gameObject.renderer.sharedMaterial.color));
		Assert.All(cylinders, cylinder => Assert.NotEmpty(cylinder.gameObject.GetComponent<MeshFilter>().sharedMesh.vertices));
		var axesCamera = GameObject.Find("Axes Camera").transform;
		Assert.True(Vector3.Dot(axes.position - axesCamera.position, forward(axesCamera)) > 0);
	}

	[Fact]
	public void aClickInTheAxesViewTurnsTheCameraToTheCentreAndResetsTheGizmo() {
		// Both face +x here; a click at (100, 100) must leave them so, while one at (950, 50) must
		// aim the camera at the origin and return the gizmo to +z.
		mainCamera.rotation = Quaternion.Euler(0, 90, 0);
		axes.rotation = Quaternion.Euler(0, 90, 0);
		run("click 100 100");
		Assert.True(Vector3.Distance(new Vector3(1, 0, 0), forward(mainCamera)) < 1e-4f);
		Assert.True(Vector3.Distance(new Vector3(1, 0, 0), forward(axes)) < 1e-4f);

		run("click 950 50");
		Assert.True(Vector3.Distance((Vector3.zero - mainCamera.position).normalized, forward(mainCamera)) < 1e-4f);
		Assert.True(Vector3.Distance(Vector3.forward, forward(axes)) < 1e-4f);
	}
}
