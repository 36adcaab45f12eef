using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CharFinder : MonoBehaviour {

	public TextAsset file;

	//Unique chars used in french,german,italian,spanish,english
	//Did have the russian and chinese too, but they are too many.
	//I do manually add some of these characters to chinese.
	static Dictionary<int, int> chars;
	
	void Start () {
		if ( file == null ) return;

		chars  = new Dictionary<int, int>();

		StringReader mystream = new StringReader(file.text);

		Stream X;
		// FileMode.Create overwrites chineseChars.txt in the working directory.
		X = new FileStream( "chineseChars.txt", FileMode.Create );
		StreamWriter Xwriter = new StreamWriter( X );
	
		// Reads at most 100000 UTF-16 units; each distinct one is written once, in first-seen
		// order.
		for( int i = 0; i < 100000; i++ ) {
			int rr = mystream.Read();
			if( rr == -1 )
				break;
			if(!chars.ContainsKey( rr ) ) {
				chars.Add( rr, 1 );
				var c = (char)rr;
				Xwriter.Write( c);
				Debug.Log( c );
			}

		}
		Xwriter.Close();
		Debug.Log( "------------" );
		Debug.Log( chars.Count );
	}

	void Update () {
	}
}
