/*
 * Reads a delimited file of numbers one row at a time as dictionaries keyed by column name.
 * initFileStream opens the file and takes the first non-blank line as the header. When that line
 * starts with a number, it rewinds and uses the default columns x, y, z, flag instead. nextEntry
 * reads lines through nextLineRaw and nextLine, and reset reopens the file to start over.
 */
using System.IO;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Provide data structures and methods to read a CSV file.
/// </summary>
public class CSVParser {

    private FileStream file;
    private string filePath;

    private uint currentLine;

    private string separator;
    public string[] fields;

    public CSVParser(string filePath, string separator=",") {

        if (!File.Exists(filePath))
            throw new FileNotFoundException("File not found", filePath);

        this.filePath = filePath;
        this.separator = separator;

        initFileStream();
    }

    public class InvalidFileException : System.IO.FileLoadException {
        public InvalidFileException(string reason) : base(reason) {}
    }

    public class InvalidEntryException : System.Exception {
        public InvalidEntryException(string entry, uint line) : base(string.Format("Line {0}: {1}", line, entry)) {}
    }

    void initFileStream() {
        file = File.Open(filePath, FileMode.Open);
        currentLine = 0;

        string[] line;
        // Read until the first relevant line
        do {
            // Blank lines split to empty arrays and are skipped. Reaching the end before any
            // content throws, so the constructor fails on an empty file.
            line = nextLineRaw();

            if (line == null)
                throw new InvalidFileException(string.Format("{0} is empty", filePath));
        } while (line.Length == 0);


        double temp = 0;
        if (double.TryParse(line[0], out temp)) {
            // No header found

            file.Seek(0, SeekOrigin.Begin); // Reset the stream

            currentLine = 0;

            line = new string[]{"x", "y", "z", "flag"};
        }

        // To lower, no space etc...
        fields = (from entry in line
                  select entry.Trim().ToLower()).ToArray();

    }

    // Private definitions
    string nextLine() {
        if (file == null || !file.CanRead)
            return null;

        StringBuilder aggregator = new StringBuilder();
        int temp = 0;
        // Each byte is cast to one char. The newline is dropped, but a carriage return stays until
        // Trim removes it.
        while((temp = file.ReadByte()) >= 0) {

            if ((char)temp == '\n') break;

            aggregator.Append((char)temp);
        }

        if (aggregator.Length == 0 && temp < 0)
            return null; // EOF

        return aggregator.ToString(); // Note that it may also be an empty string
            
    }

    string[] nextLineRaw() {

        string line = null;

        try {
            if ((line = nextLine()) != null) {

                currentLine++;

                // RemoveEmptyEntries turns blank lines into empty arrays and drops empty fields
                // between repeated separators.
                return line.Split(new string[]{separator},
                                        StringSplitOptions.RemoveEmptyEntries);
            }
        } catch (IOException ex) {
            Debug.LogError("IOException in " + this.GetType().Name + ": " + ex.Message);
            file.Close();

            return null;
        }

        // The stream is closed at end of file, so later reads return null until reset reopens it.
        file.Close();
        return null;
    }

    // Public definitions
    public Dictionary<string, double> nextEntry() {

        if (file == null)
            return null;

        string[] entries;
        do {
            entries = nextLineRaw();
            if (entries == null) return null; // EOF

            // Rows shorter than the header are skipped, and extra fields are cut off below. For
            // example, with header x,y,z,flag the row 1,2,3 is skipped and 1,2,3,0,5 keeps its
            // first four values.
            if (entries.Length < fields.Length)
                continue; // Invalid line

            entries = (from entry in entries
                       select entry.Trim().ToLower()).ToArray();
        } while (entries.Length < fields.Length); // Ignore empty and invalid lines

        if (entries.Length > fields.Length)
            entries = entries.Take(fields.Length).ToArray();

        var index = 0;
        var ret = new Dictionary<string, double>();

        foreach (var entry in entries) {
            double value = 0;

            // A non-numeric value throws with the row and its line number instead of skipping the
            // row.
            if (!double.TryParse(entry, out value) || index >= fields.Length)
                throw new InvalidEntryException(string.Join(separator, entries), currentLine);

            ret.Add(fields[index++], value);
        }

        return ret;
    }

    public void reset() {
        close();
        initFileStream();
    }

    public void close() {
        if (file.CanRead) file.Close();
    }
}
