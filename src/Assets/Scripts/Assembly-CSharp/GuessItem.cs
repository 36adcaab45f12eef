/*
 * Serializable record pairing a name with a worth, a probability and an optional display object.
 */
using UnityEngine;

[System.Serializable]
public class GuessItem
{
	public string Name ;
	public float Worth ;
	public float Probability ;
	public Object showObj;

	public GuessItem( string name ,float worth ,float probability ){
		Name = name ;
		Worth = worth ;
		Probability = probability ;
	}

	
}
