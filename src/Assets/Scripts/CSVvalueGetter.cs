/*
 * Downloads a CSV text, parses it into named tables and serves typed lookups from them. Init
 * starts one download through an instantiated prefab, and ReCheck starts another. SetItemInfoText
 * receives the text, lowercases it, runs ParseCVS, marks the data as fetched and then calls
 * GooglePopulate.Populate. ParseCVS is a state machine: first a version line, then per block a
 * name line, a header row and key rows until a line starting with a comma closes the block. The
 * getters lowercase their arguments to match the lowercased text, and index vArrays by the block
 * name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// usage:
/// CSVvalueGetter.GetInt("Level3", "soldierCount","bestTime");
/// for float and string as well.
/// the first param is a TOP level identifier
/// the 2nd is the identifier subject
/// the 3rd is the identifier type
/// </summary>
public static class CSVvalueGetter
{
	/// <summary>
	/// Table being filled for the current block; it is stored into vArrays under vArrayKey when a
	/// separator line or the end of the text is reached.
	/// </summary>
	static CSVmegaArray mArray;

	const string itemInfoURL ="https://docs.google.com/spreadsheet/pub?key=SPREADSHEET_KEY&single=true&gid=0&output=csv";
	/// <summary>
	/// Cleared by StartDownloader and set by SetItemInfoText; while it is false the getters log an
	/// error but still attempt the lookup.
	/// </summary>
	static bool isItemInfoURLDone=false;
	static string itemInfoURLtext="emptyatstart";

    static bool isInited       = false;
    static bool firstPopulateDone = false;

    //sanity versioning
    static int lastVersionNumber = 0;

	/// <summary>
	/// Parser states in the order a block is read: the version line once, then name, header row and
	/// key rows for each block.
	/// </summary>
	enum rState { Version, Top, Identifier, Key, };
	static rState ourState=rState.Version;

	/// <summary>
	/// Tables keyed by block name with angle brackets and commas removed, so the name
	/// "&lt;level3&gt;,," is stored as "level3".
	/// </summary>
	static Dictionary<string, CSVmegaArray> vArrays = new Dictionary<string,CSVmegaArray>();


    #region external static functions
    static void ForceUpdateTheseStaticVariables()
    {
        GooglePopulate.Populate();
    }

    public static void Init()
    {
        // Keeps repeated Init calls from spawning more downloaders; ReCheck calls StartDownloader
        // directly and is not limited by this guard.
        if (isInited)
            return;
        StartDownloader();
        isInited = true;
    }

    //start csv download
    static void StartDownloader()
    {
        isItemInfoURLDone = false;

        // The Resources prefab must carry a TextDownloader component, or the next line throws on a
        // null reference.
        GameObject ourDownloader = UnityEngine.Object.Instantiate(Resources.Load("Downloader/downloader", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
        ourDownloader.GetComponent<TextDownloader>().Download(itemInfoURL);
    }

    //See if the CSV has new data since I last checked
    public static void ReCheck()
    {
        StartDownloader();
    }

    /// <summary>
    /// Only the first character is tested, so any line that begins with a comma counts as a block
    /// separator, not just a line made entirely of commas.
    /// </summary>
    static bool IsCommasOnly(string line)
    {
        if (line != null && line != string.Empty && line[0] == ',')
            return true;

        return false;
    }

    static bool IsLineTopLevelIdentifier(string line)
    {
        if (line != null && line != string.Empty && line[0] == '<')
            return true;
        
        return false;
    }

    static string RemovePeaks(string line)
    {
        return line.Replace("<", string.Empty).Replace(">", string.Empty).Replace(",", string.Empty);
    }

    static void ParseCVS()
    {
        StringReader itemInfoStream = new StringReader(itemInfoURLtext);

        string line;
        bool didBreakFreakshow = false;
        // Key used if a separator or the end of the text comes before any block name has been
        // read.
        string vArrayKey = "error";

        while (!didBreakFreakshow)
        {
            line = itemInfoStream.ReadLine();

            //Parse causing freakshow
            if ( line == null)
            {
                // End of text stores the last open block, which needs no trailing separator.
                vArrays[vArrayKey] = mArray;
                break;
            }

            // The separator closes the current block, and the line after it is read at once and
            // handled as the next block's name.
            if ( IsCommasOnly(line))
            {
                vArrays[vArrayKey] = mArray;
                line = itemInfoStream.ReadLine();
                ourState = rState.Top;
            }

            switch (ourState)
            {
                case rState.Version:
                    if (line != null )
                    {
                        // Trailing commas are trimmed because every exported row is padded with
                        // empty cells to the sheet's width.
                        line = line.TrimEnd(',');
                        string[] mTopLevel = line.Split(',');
                        
			// The version line needs at least two fields, and only the first is parsed as the
			// version; with a single field no version check is done and parsing carries on.
			if (mTopLevel.Length > 1)
			{
				Debug.Log ("Unix epoch " + mTopLevel[0] + " sane timestamp "+ mTopLevel[1]);

		                // Convert.ToInt32 throws a FormatException if the first field is not an
		                // integer.
		                int newVersion = Convert.ToInt32(mTopLevel[0]);
		                // Only a strictly larger version is parsed; for example, with a stored 5
		                // and a downloaded 5, the method returns and vArrays keeps its old tables.
		                if (newVersion > lastVersionNumber)
		                    Debug.Log("Parsing CVS since version is newer than ours");
		                else
		                {
		                    Debug.Log("New versionnumber:" + newVersion + " old versionnumber: " + lastVersionNumber);
		                    Debug.Log("No CSV update done since version number is same.");
		                    return;
		                }
		                lastVersionNumber = Convert.ToInt32(mTopLevel[0]);
                        
			}
			else if ( mTopLevel.Length < 1 )
			{
				Debug.Log ("Downloaded file doesn't contain anything we expect!");
				return;
			}
                    }
                    else
                        didBreakFreakshow = true;
                    
                    
                    // The line after the version line is taken as the first block's name.
                    ourState = rState.Top;
                    break;

                case rState.Top:
                    if (line != null)
                    {
		    	line = line.TrimEnd(',');
                        vArrayKey = RemovePeaks(line);
                    }
                    else
                        didBreakFreakshow = true;
                    ourState = rState.Identifier;
                    break;
                   
                case rState.Identifier:
                    if (line != null)
                    {
			line = line.TrimEnd(',');
                        string[] most = line.Split(',');
			if (most.Length > 0)
			{
				// The header row becomes the column identifiers of a new table, and later key rows
				// are added to it.
				mArray = new CSVmegaArray( most);
			}
			else
			{
				Debug.Log ("Downloaded file doesn't contain identifiers!");
				return;
			}
                    }
                    else
                        didBreakFreakshow = true;
                    ourState = rState.Key;
                    break;

                case rState.Key:
                    if (line != null)
                    {
			line = line.TrimEnd(',');
                        // An empty line still splits into one empty cell, so it is passed to
                        // AddRow as a one-cell row.
                        string[] splitter = line.Split(',');
                        if (splitter.Length > 0)
                            mArray.AddRow(splitter);
                    }
                    break;
            }
        }
        
    }
    #endregion

    public static int GetInt(string topLevel, string identifier, string typeWeSeek)
    {
        if(!isItemInfoURLDone)
            Debug.LogError("Fetch/parsing not DONE yet!");

        // The dictionary indexer throws KeyNotFoundException for an unknown block name, including
        // when no parse has run yet.
        CSVmegaArray ourMegaArray = vArrays[topLevel.ToLower()];
        return ourMegaArray.GetIntOf(identifier.ToLower(), typeWeSeek.ToLower());
    }

    public static bool GetBool(string topLevel, string identifier, string typeWeSeek)
    {
        if (!isItemInfoURLDone)
            Debug.LogError("Fetch/parsing not DONE yet!");

        CSVmegaArray ourMegaArray = vArrays[topLevel.ToLower()];
        return ourMegaArray.GetBoolOf(identifier.ToLower(), typeWeSeek.ToLower());
    }

    public static string GetString(string topLevel, string identifier, string typeWeSeek)
    {
        if (!isItemInfoURLDone)
            Debug.LogError("Fetch/parsing not DONE yet!");

        CSVmegaArray ourMegaArray = vArrays[topLevel.ToLower()];
        return ourMegaArray.GetStringOf(identifier.ToLower(), typeWeSeek.ToLower());
    }

    public static float GetFloat(string topLevel, string identifier, string typeWeSeek)
    {
        if (!isItemInfoURLDone)
            Debug.LogError("Fetch/parsing not DONE yet!");

        CSVmegaArray ourMegaArray = vArrays[topLevel.ToLower()];
        return ourMegaArray.GetFloatOf(identifier.ToLower(), typeWeSeek.ToLower());
    }

    public static bool IsFetchAndParseDone()
    {
        return isItemInfoURLDone;
    }

    public static void SetItemInfoText(string newText)
    {
        // Lowercasing the whole text is what lets the getters match names case-insensitively.
        itemInfoURLtext = newText.ToLower();
        // Each new text must start in the Version state, because the state is static and keeps its
        // value from the previous parse.
        ourState = rState.Version; //return to start of file here
        ParseCVS();

        // Set even when ParseCVS returned early on an unchanged version, so the getters then read
        // the previous tables.
        isItemInfoURLDone = true;

        //Things we need to update
        firstPopulateDone = true;
        ForceUpdateTheseStaticVariables();
    }

}
