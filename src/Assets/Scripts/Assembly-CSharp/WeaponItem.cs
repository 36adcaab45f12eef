/*
 * Fills a row of property bars with fixed ratings for the selected weapon type. Each type maps to
 * five progress values. SelectWeapons writes each value as a percentage label, an icon and a
 * lit-segment count into the matching PropertyBarItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponsPropertySet : MonoBehaviour {

	/// <summary>
	/// Every entry holds five progress values and five empty texts. The texts are not read in this
	/// class.
	/// </summary>
	Dictionary<WeaponsManager.WeaponsType,WeaponsData> WeaponsDatas = new Dictionary<WeaponsManager.WeaponsType, WeaponsData>(){
		{WeaponsManager.WeaponsType.None, new WeaponsData( new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty}, new int[]{0,0,0,0,0} ) },
		{WeaponsManager.WeaponsType.WeaponsBazooka, new WeaponsData( new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty}, new int[]{5,5,1,2,3} ) },
		{WeaponsManager.WeaponsType.WeaponsFlame, new WeaponsData( new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty}, new int[]{4,4,2,2,3} ) },
		{WeaponsManager.WeaponsType.WeaponsMachine, new WeaponsData( new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty}, new int[]{3,4,4,4,4} ) },
		{WeaponsManager.WeaponsType.WeaponsShotgun, new WeaponsData( new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty}, new int[]{3,2,2,2,5} ) },
		{WeaponsManager.WeaponsType.WeaponsGatling, new WeaponsData( new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty}, new int[]{5,4,5,5,3} ) },
		{WeaponsManager.WeaponsType.WeaponsRocket, new WeaponsData( new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty}, new int[]{5,5,5,5,5} ) }
	};
	
	public PropertyBarItem[] propertyBar;
	
	public Texture2D[] IconImages;

	/// <summary>
	/// propertyBar must have no more than five entries, and IconImages must have at least as many
	/// as propertyBar, or the indexing throws. A type missing from the table also throws.
	/// </summary>
	public void SelectWeapons(WeaponsManager.WeaponsType type){

		WeaponsData data = WeaponsDatas[type];

		for (int i = 0; i < propertyBar.Length; i++) {
			// Each point counts as 20 percent. For example, Bazooka's first value of 5 gives the
			// label "+100%" and lights five segments.
			propertyBar[i].SetPropertyBar("+"+data.Progress[i] * 20 + "%",IconImages[i],data.Progress[i]);
		}

	}
		
	public class WeaponsData{
		public string[] ValueText ;	//属性字符串
		public int[] Progress ;		//属性百分比
			 
		public WeaponsData(string[] values ,int[] progress){
			ValueText = values ; 
			Progress = progress;
		}
	}
	
}
