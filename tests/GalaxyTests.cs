/*
 * Checks the galaxy's five parts and their meshes, the point-count config fields, and that the
 * long bar keeps the arms' starting direction after a rebuild.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class GalaxyTests {
	[Fact]
	public void theGalaxyBuildsItsFiveParts() {
		Assert.Equal(new[] { "Spiral arms", "Bar", "Thin Disk", "Thick Disk", "Dust" }, MilkyWay.Instance.components.Keys);
		var parts = GameObject.Find("MilkyWay").transform.Cast<Transform>().ToList();
		// Names are sorted, so child order does not matter.
		Assert.Equal(new[] { "Dust", "Long Bar", "Spiral Arms", "ThickDisk", "ThinDisk" }, parts.Select(part => part.gameObject.name).OrderBy(name => name));
		foreach (var part in parts) {
			var meshes = Player.meshesBelow(part).ToList();
			Assert.NotEmpty(meshes);
			Assert.All(meshes, mesh => Assert.True(mesh.vertexCount > 0));
		}
		Assert.Contains("LongBarPoints", ConfigUI.fields.Keys.Cast<string>());
		Assert.Contains("ThinDiskPoints", ConfigUI.fields.Keys.Cast<string>());
		Assert.Contains("ThickDiskPoints", ConfigUI.fields.Keys.Cast<string>());
	}

	[Fact]
	public void theLongBarLiesAlongTheArmsStartsAndStaysSoWhenRebuilt() {
		var armsStart = new ValleeSpiral().barPosition.start;
		// The arms' start is a 2D point whose y becomes z, giving the direction the bar's local x
		// axis must follow.
		var along = new Vector3(armsStart.x, 0, armsStart.y).normalized;
		Assert.True(Vector3.Distance(along, GameObject.Find("Long Bar").transform.rotation * new Vector3(1, 0, 0)) < 1e-4f);
		PlayerFixture.run("gui Bar points = 1500", "gui Apply");
		Assert.True(Vector3.Distance(along, GameObject.Find("Long Bar").transform.rotation * new Vector3(1, 0, 0)) < 1e-4f);
	}
}
