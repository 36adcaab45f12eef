/*
 * Stores CSV rows under a header and answers typed lookups. The constructor keeps the header cells
 * and tags each one by an (int), (bool) or (float) marker, and AddRow appends rows. Each getter
 * finds the first row whose first cell equals the identifier and the first header cell that
 * contains the requested text, then converts the cell in that column. When either the row or the
 * column is missing, the getter logs it and returns a fallback.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSVmegaArray
{
	public enum valueType{ tINT = 1, tBOOL = 2, tSTRING = 3, tFLOAT = 4};
	
	private string[] typesText;
	private valueType[] typesType;

	private List<string[]> allRows = new List<string[]>();
	
	public CSVmegaArray(string[] stringList)
	{
		int length = stringList.Length;
		typesText = stringList;
		typesType = new valueType[length];
		
		for(int i=0;i < length; i++)
		{
			typesType[i] = TypeOfString(stringList[i]);
		}
	}
	
	/// <summary>
	/// Markers are checked in the order int, bool, float, so a header holding several markers takes
	/// the first match, and a header with none is tSTRING.
	/// </summary>
	private valueType TypeOfString(string word)
	{
		if(word.Contains("(int)"))
			return valueType.tINT;
		
		if(word.Contains("(bool)"))
			return valueType.tBOOL;
		
		if(word.Contains("(float)"))
			return valueType.tFLOAT;
		
		//it is string value so add string.
		return valueType.tSTRING;
	}
	
	//identifier that matches the first string
	private int ReturnIndexOf(string identifier)
	{
		int indexOfName = -1; //non-existent
		
		for(int i=0; i < allRows.Count;i++)
		{
			string[] thisString = allRows[i];
			// Matching is exact on the first cell, and the first matching row wins.
			if(thisString[0] == identifier)
			{
				indexOfName = i;
				break;
			}
		}
		
		return indexOfName;
	}
	
	private int ReturnIndexOfTypeWeSeek(string typeWeSeek)
	{
		int indexOfName = -1; //non-existent
		
		for(int i=0; i < typesText.Length; i++)
		{
			// Uses Contains rather than equality, so asking for max also matches a header such as
			// maxhealth(int) if that header comes first.
			if(typesText[i].Contains(typeWeSeek))
			{
				indexOfName = i;
				break;
			}
		}
		
		return indexOfName;
	}
	
	//save
	public void AddRow(string[] addList)
	{
		allRows.Add(addList);
	}
	
	
	#region GET
	//returns the value of our identifier on the row that contains our typeWeSeek data. if our identifier is present on multiple rows we will return the value of the first one.
	public int GetIntOf(string identifier, string typeWeSeek)
	{
		// -667 comes back when the row or the column is missing, while a cell that is not a valid
		// integer makes Convert.ToInt32 throw.
		int foo = -667; //impossible value if this is left to it.
		
		int indexOfRowWeSeek = ReturnIndexOf(identifier);
		
		if(indexOfRowWeSeek == -1)
		{
			Debug.Log("identifier " + identifier + " not found");
			return foo;
		}
		
		int indexOfTypeWeSeek = ReturnIndexOfTypeWeSeek(typeWeSeek);
		
		if(indexOfTypeWeSeek == -1)
		{
			Debug.Log("identifier " + identifier + " does not contain " + typeWeSeek + "!");
			return foo;
		}
		
		string[] rowWeSeek = allRows[indexOfRowWeSeek];
		
		foo = System.Convert.ToInt32(rowWeSeek[indexOfTypeWeSeek]);
		
		return foo;
	}
	
	public string GetStringOf(string identifier, string typeWeSeek)
	{
		// Gives the text "error" when the row or the column is missing; otherwise it gives the raw
		// cell.
		string foo = "error";
		
		int indexOfRowWeSeek = ReturnIndexOf(identifier);
		
		if(indexOfRowWeSeek == -1)
		{
			Debug.Log("identifier " + identifier + " not found");
			return foo;
		}
		
		int indexOfTypeWeSeek = ReturnIndexOfTypeWeSeek(typeWeSeek);
		
		if(indexOfTypeWeSeek == -1)
		{
			Debug.Log("identifier " + identifier + " does not contain " + typeWeSeek + "!");
			return foo;
		}
		
		string[] rowWeSeek = allRows[indexOfRowWeSeek];
		
		foo = rowWeSeek[indexOfTypeWeSeek];
		
		return foo;
	}
	
	public float GetFloatOf(string identifier, string typeWeSeek)
	{
		float foo = -667; //impossible value if this is left to it.
		
		int indexOfRowWeSeek = ReturnIndexOf(identifier);
		
		if(indexOfRowWeSeek == -1)
		{
			Debug.Log("identifier " + identifier + " not found");
			return foo;
		}
		
		int indexOfTypeWeSeek = ReturnIndexOfTypeWeSeek(typeWeSeek);
		
		if(indexOfTypeWeSeek == -1)
		{
			Debug.Log("identifier " + identifier + " does not contain " + typeWeSeek + "!");
			return foo;
		}
		
		string[] rowWeSeek = allRows[indexOfRowWeSeek];
		
		// Convert.ToSingle parses with the current culture, so reading a cell such as 1.5 depends
		// on the decimal separator in effect.
		foo = System.Convert.ToSingle(rowWeSeek[indexOfTypeWeSeek]);
		
		return foo;
	}
	
	private bool YesToTrue(string boolString)
	{
		// These are case-sensitive substring checks, so yes, true and any cell containing 1, such
		// as 10, give true, while True gives false.
		if(boolString.Contains("yes"))
			return true;
		
		if(boolString.Contains("true"))
			return true;

		if(boolString.Contains("1"))
			return true;
		
		return false;
	}

	public bool GetBoolOf(string identifier, string typeWeSeek)
	{
		// A missing row or column yields false, the same as a cell that reads as false.
		bool foo = false;
		
		int indexOfRowWeSeek = ReturnIndexOf(identifier);
		
		if(indexOfRowWeSeek == -1)
		{
			Debug.Log("identifier " + identifier + " not found");
			return foo;
		}
		
		int indexOfTypeWeSeek = ReturnIndexOfTypeWeSeek(typeWeSeek);
		
		if(indexOfTypeWeSeek == -1)
		{
			Debug.Log("identifier " + identifier + " does not contain " + typeWeSeek + "!");
			return foo;
		}
		
		string[] rowWeSeek = allRows[indexOfRowWeSeek];
		
		foo = YesToTrue(rowWeSeek[indexOfTypeWeSeek]);
		
		return foo;
	}
	#endregion
}
