using UnityEngine;
using System.IO;
using System.Linq;

/// <summary>
/// Handler for the GalaxyLoader's file selection
/// </summary>
public struct FileWindowDirectory {
	public string[] files; // List of additional filenames to display (from indexed directory)
	private string wildcard;
	private string _directory;
	
	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="directory">Directory.</param>
	/// <param name="wildcard">Wildcard.</param>
	public FileWindowDirectory(string directory, string wildcard) {
		files = null;
		this.wildcard = wildcard;
		_directory = null;
		this.directory = Path.GetFullPath(directory);
	}
	
	/// <summary>
	/// The directory for lookups
	/// </summary>
	public string directory {
		get { return _directory; }
		set {
			_directory = value;
			string[] matchingFiles = Directory.GetFiles(value, wildcard);
			string[] matchingDirs = Directory.GetDirectories(value);
			string[] files = new string[1 + matchingFiles.Length + matchingDirs.Length];
			files[0] = ".."; // The up folder command is not listed automatically
			matchingFiles.CopyTo(files, 1);
			matchingDirs.CopyTo(files, matchingFiles.Length + 1);
			
			this.files = files.Select(file => Path.GetFileName(file)).ToArray();
			
			System.Array.Sort(this.files);
		}
	}
}
