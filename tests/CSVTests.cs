using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class CSVTests {
	static string run(params string[] commands) { return PlayerFixture.run(commands); }

	static int vertices(string part) { return Player.meshesBelow(GameObject.Find(part).transform).Sum(mesh => mesh.vertexCount); }

	[Fact]
	public void eachPartLoadsItsStarsFromAFileThatTheFileWindowOpens() {
		var window = run("gui Thin Disk CSV", "screen");
		Assert.Contains("== Select a file ==", window);
		Assert.Contains("[..]", window);
		Assert.Contains("[data]", window);
		Assert.Contains("[disk.csv]", run("gui data", "screen"));

		// Picking a file loads the part at once: disk.csv holds 3 stars.
		Assert.Contains("ThinDisk: 3 stars, 1 meshes", run("gui disk.csv"));
		var screen = run("screen");
		Assert.Contains("Thin Disk CSV [disk.csv]", screen);
		Assert.DoesNotContain("== Select a file ==", screen);
		// A part loaded from a file keeps the file's 3 stars even when its points setting changes.
		Assert.Contains("ThinDisk: 3 stars, 1 meshes", run("gui Thin Disk points = 100", "gui Apply"));
		Assert.Contains("SpiralArms: 4 stars", run("gui Spiral arms CSV", "gui arms.csv"));

		run("gui Bar CSV", "gui bad.csv");
		var alert = run("screen");
		Assert.Contains("== ! ==", alert);
		Assert.Contains("The selected CSV file has syntax error on Line 2: 4,oops,6,0", alert);
		Assert.DoesNotContain("== ! ==", run("gui OK", "screen"));

		// An empty file must leave the part as it was, so its vertex count is taken before the
		// load and compared after.
		var thickDiskVertices = vertices("ThickDisk");
		Assert.Matches(@"Error: .*empty\.csv is empty", run("gui Thick Disk CSV", "gui empty.csv"));
		Assert.Equal(thickDiskVertices, vertices("ThickDisk"));

		Assert.DoesNotContain("== Select a file ==", run("gui Thin Disk CSV", "gui Cancel", "screen"));
		// Every test in the collection shares one player, so these parts drop their parser and are
		// rebuilt, and later tests start without these files loaded.
		foreach (var part in new[] { "SpiralArms", "LongBar", "ThinDisk" }) {
			((CSVParserField)((ConfigField)ConfigUI.fields[part + "CSV"]).value).parser = null;
			var cluster = MilkyWay.Instance.components.Values.Single(component => component.GetType().Name == part);
			cluster.destruct();
			cluster.construct();
		}
		run("frames");
	}

	static List<Dictionary<string, double>> entries(CSVParser parser) {
		var read = new List<Dictionary<string, double>>();
		Dictionary<string, double> entry;
		while ((entry = parser.nextEntry()) != null) read.Add(entry);
		return read;
	}

	[Fact]
	public void theParserReadsAHeaderOrNoneSkipsShortRowsAndStartsAgainOnReset() {
		var withHeader = new CSVParser("data/disk.csv");
		Assert.Equal(new[] { "x", "y", "z" }, withHeader.fields);
		var rows = entries(withHeader);
		Assert.Equal(new[] { 1.0, 0, -1 }, rows.Select(row => row["x"]));
		Assert.Equal(0.5, rows[2]["z"]);
		withHeader.reset();
		Assert.Equal(rows, entries(withHeader));

		var withoutHeader = new CSVParser("data/arms.csv");
		// Without a header the fields take these names by position; the file has five rows.
		Assert.Equal(new[] { "x", "y", "z", "flag" }, withoutHeader.fields);
		Assert.Equal(new[] { 0.0, 1, 2, 3, 7 }, entries(withoutHeader).Select(row => row["flag"]));
	}

	[Fact]
	public void theParserRefusesAnEmptyFileAndABadValue() {
		Assert.Throws<CSVParser.InvalidFileException>(() => new CSVParser("data/empty.csv"));
		var bad = new CSVParser("data/bad.csv");
		// The row before the bad one still reads, so a bad value throws only when its row is
		// reached, and the message names that line.
		Assert.Equal(1.0, bad.nextEntry()["x"]);
		Assert.Equal("Line 2: 4,oops,6,0", Assert.Throws<CSVParser.InvalidEntryException>(() => bad.nextEntry()).Message);
		bad.close();
	}
}
