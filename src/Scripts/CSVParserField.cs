using UnityEngine;
using System.IO;


/// <summary>
/// A CSVParserField is an abstraction of a CSVParser entity, but designed to be assigned to an Inspector's field.
/// </summary>
public class CSVParserField {

    public CSVParser parser;
	
	public void loadCSV(string file) {
		
        try {
            if (parser != null)
                parser.close();

            parser = new CSVParser(file);
        }
        catch (IOException err) {
            Debug.LogError(err.Message);
            parser = null;
        }
    }
}
