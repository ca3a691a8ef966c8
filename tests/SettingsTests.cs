/*
 * Operates the settings window through gui and button commands and reads back the text screen. The
 * stub GUI shows a label followed by its control on one line, buttons as [text], text fields as
 * <text> and toggles as [x] or [ ]. A gui command names a control either by its own text or by the
 * label before it. Tests share one player, so a hidden window or a changed value carries into the
 * next test.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class SettingsTests {
	static string run(params string[] commands) { return PlayerFixture.run(commands); }

	/// <summary>
	/// ConfigUI.fields is read as a non-generic dictionary, and each value is cast to ConfigField.
	/// </summary>
	static ConfigField field(string key) { return (ConfigField)ConfigUI.fields[key]; }

	[Fact]
	public void theWindowShowsEveryFieldAndTheButtonsHideIt() {
		var screen = run("frames", "screen");
		foreach (DictionaryEntry entry in ConfigUI.fields) {
			var title = ((ConfigField)entry.Value).title;
			// Fields whose title is null are not expected on screen.
			if (title != null) Assert.Contains(title, screen);
		}
		Assert.Contains("Star diameter (in kpc) <", screen);
		Assert.Contains("[3dmw_info]", screen);
		Assert.Contains("[Apply]", screen);

		// The Settings area button toggles the window: one press hides it and the next shows it
		// again.
		Assert.DoesNotContain("== Settings ==", run("button Settings area", "screen"));
		Assert.Contains("== Settings ==", run("button Settings area", "screen"));

		// Toggling Dust twice leaves it as it was before Bar color opens the colour window.
		Assert.Contains("== Select a color ==", run("gui Dust on/off", "gui Dust on/off", "gui Bar color", "screen"));
		var closed = run("button Close all the windows", "screen");
		Assert.DoesNotContain("== Settings ==", closed);
		Assert.DoesNotContain("== Select a color ==", closed);
		// Reopens the settings window for the tests that follow.
		run("button Settings area");
	}

	[Fact]
	public void theKeysAndTheTogglesSwitchEachPartOffAndOn() {
		var parts = MilkyWay.Instance.components.Values.ToList();
		for (int key = 1; key <= parts.Count; key++) {
			run("key Alpha" + key);
			// Key n switches off only the n-th part, in the order of components, and the same key
			// switches it back on.
			Assert.Equal(parts.Select((part, index) => index != key - 1), parts.Select(part => part.active));
			run("key Alpha" + key);
			Assert.All(parts, part => Assert.True(part.active));
		}
		run("gui Thick Disk on/off");
		Assert.False(MilkyWay.Instance.components["Thick Disk"].active);
		Assert.Contains("Thick Disk on/off [ ]", run("screen"));
		run("gui Thick Disk on/off");
		Assert.True(MilkyWay.Instance.components["Thick Disk"].active);
	}

	[Fact]
	public void applyRebuildsEachChangedPartAndShowsItsNewValue() {
		run("gui Bar scale length (kpc) = 4", "gui Bar points = 1800", "gui Thin Disk points = 120", "gui Thin Disk scale height (kpc) = 0.4",
			"gui Thick Disk scale length (kpc) = 3.5", "gui Dust segments = 64", "gui Spiral arms dust opacity = 0.03");
		Assert.True(field("DustSegments").changed);
		// A typed value is held and marked changed before Apply; 64u shows that this field stores
		// an unsigned value.
		Assert.Equal(64u, field("DustSegments").value);

		var log = run("gui Apply");
		Assert.Matches(@"LongBar: 1800 stars", log);
		Assert.Matches(@"ThinDisk: \d+ stars", log);
		Assert.Matches(@"ThickDisk: \d+ stars", log);
		// 64 segments give 15360 vertices, 240 per segment, the same rate that gives 72000 for 300
		// segments below.
		Assert.Contains("Dust: 15360 vertices", log);
		Assert.Matches(@"SpiralArms: \d+ stars", log);
		var screen = run("screen");
		// Values must show as formatted after Apply, for example 4 typed becomes 4.0 shown.
		foreach (var shown in new[] { "Bar scale length (kpc) <4.0>", "Bar points <1800>", "Thin Disk points <120>", "Thin Disk scale height (kpc) <0.4>",
			"Thick Disk scale length (kpc) <3.5>", "Dust segments <64>", "Spiral arms dust opacity <0.03>" }) {
			Assert.Contains(shown, screen);
		}
		Assert.DoesNotContain(ConfigUI.fields.Values.Cast<ConfigField>(), changed => changed.changed);
	}

	[Fact]
	public void dustOfMoreThanOneMeshKeepsEverySegment() {
		// With 300 segments the log reports two meshes, whose vertex counts together still make
		// 72000.
		Assert.Contains("Dust: 72000 vertices, 2 mesh", run("gui Dust segments = 300", "gui Apply"));
		Assert.Equal(72000, Player.meshesBelow(GameObject.Find("Dust").transform).Sum(mesh => mesh.vertexCount));
	}

	[Fact]
	public void aValueOfZeroOrBelowIsRefusedAndTheOldValueStays() {
		var thickDiskPoints = field("ThickDiskPoints").value;
		var log = run("gui Thick Disk points = 0", "gui Thin Disk scale length (kpc) = -1", "gui Apply");
		// Neither refused value rebuilds a disk, so no Disk: line is logged.
		Assert.DoesNotContain("Disk:", log);
		var screen = run("screen");
		Assert.Contains("Thick Disk points <" + thickDiskPoints + ">", screen);
		Assert.DoesNotContain("<-1", screen);
		Assert.False(field("ThickDiskPoints").changed);
	}

	[Fact]
	public void theStarDiameterStaysWithinItsBoundsAndRebuildsEveryPart() {
		var log = run("gui Star diameter (in kpc) = 1", "gui Apply");
		// A diameter of 1 must leave the scale at 0.05 and one of 0.001 at 0.005, and any diameter
		// change must rebuild all five parts.
		Assert.Equal(0.05f, Config.submeshScale);
		foreach (var part in new[] { "SpiralArms:", "LongBar:", "ThinDisk:", "ThickDisk:", "Dust:" }) Assert.Contains(part, log);
		run("gui Star diameter (in kpc) = 0.001", "gui Apply");
		Assert.Equal(0.005f, Config.submeshScale);
		run("gui Star diameter (in kpc) = 0.01", "gui Apply");
		Assert.Contains("Star diameter (in kpc) <0.01>", run("screen"));
	}

	[Fact]
	public void theColourWindowRecoloursThePartAtOnce() {
		Assert.Contains("== Select a color ==", run("gui Thin Disk color", "screen"));
		run("gui R: = 0.25", "gui G: = 0.5", "gui B: = 0.75");
		var renderers = GameObject.Find("ThinDisk").transform.Cast<Transform>().Select(layer => layer.gameObject.renderer).ToList();
		Assert.NotEmpty(renderers);
		// The R, G and B controls recolour every layer under ThinDisk before OK is pressed.
		Assert.All(renderers, renderer => Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1), renderer.sharedMaterial.color));
		Assert.DoesNotContain("== Select a color ==", run("gui OK", "screen"));
	}
}
