/*
 * Lets a tester pick a rank from 0 to 5 for five upgrades and push the matching bonuses to
 * GameSettings. Start calls CSVvalueGetter.Init, and until its fetch and parse are done OnGUI
 * shows only a waiting label. After that, each pass draws the current bonus for each upgrade, a
 * row of six rank buttons per upgrade with the selected rank in green, and an Update values button
 * that runs CallValueUpdate.
 */
using UnityEngine;

public class UpgradeValueTest : MonoBehaviour {

	//we need ranks for all six upgrades
	private int barrelRank;
	private int armorRank;
	private int scopeRank;
	private int magazineRank;
	private int bulletsRank;
	private int bootsRank;
	
	// Use this for initialization
	void Start () {
		
		CSVvalueGetter.Init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Rank 0 passes a bonus of 0 without any lookup. Any other rank asks for key "rank" plus the
	/// number, so barrelRank 3 reads ("upgrades","barrel","rank3").
	/// </summary>
	void CallValueUpdate()
	{
		GameSettings.UpdateUpgradeAddedValues(barrelRank > 0 ? CSVvalueGetter.GetFloat("upgrades","barrel","rank"+barrelRank) : 0,
											  armorRank > 0 ? CSVvalueGetter.GetFloat("upgrades","armor","rank"+armorRank) : 0,
											  scopeRank > 0 ? CSVvalueGetter.GetFloat("upgrades","scope","rank"+scopeRank) : 0,
								  			  magazineRank > 0 ? CSVvalueGetter.GetFloat("upgrades","magazine","rank"+magazineRank) : 0,
											  bulletsRank > 0 ? CSVvalueGetter.GetFloat("upgrades","bullets","rank"+bulletsRank) : 0);
	}
	

	# region ButtonFunctions
	/// <summary>
	/// Each setter only stores the rank, and GameSettings stays unchanged until Update values is
	/// pressed.
	/// </summary>
	private void Barrel(int rank){		barrelRank = rank; }
	private void Armor(int rank){		armorRank = rank;}	
	private void Scope(int rank){		scopeRank = rank;}
	private void Magazine(int rank){	magazineRank = rank;}
	private void Bullets(int rank){		bulletsRank = rank;}
	# endregion ButtonFunctions
	
	public void OnGUI()
	{
		if(CSVvalueGetter.IsFetchAndParseDone() == true)
		{
			if(GUI.Button(new Rect(10, 10,150,100),"Update values"))
				CallValueUpdate();
			
			// Follows the same rule as CallValueUpdate, so rank 0 is shown as a bonus of 0 with no
			// lookup.
			if(barrelRank > 0)
				GUI.Label(new Rect(300,10,200,20),"Barrel rank "+barrelRank+" bonus: " + CSVvalueGetter.GetFloat("upgrades","barrel","rank"+barrelRank));
			else
				GUI.Label(new Rect(300,10,200,20),"Barrel rank "+barrelRank+" bonus: 0");
			
			if(armorRank > 0)
				GUI.Label(new Rect(300,40,200,20),"Armor rank "+armorRank+" bonus: " + CSVvalueGetter.GetFloat("upgrades","armor","rank"+armorRank));
			else
				GUI.Label(new Rect(300,40,200,20),"Armor rank "+armorRank+" bonus: 0");
			
			if(scopeRank > 0)
				GUI.Label(new Rect(300,70,200,20),"Scope rank "+ scopeRank+" bonus: " + CSVvalueGetter.GetFloat("upgrades","scope","rank"+scopeRank));
			else
				GUI.Label(new Rect(300,70,200,20),"Scope rank "+ scopeRank+" bonus: 0");
			
			if(magazineRank > 0)
				GUI.Label(new Rect(300,100,200,20),"Magazine rank "+magazineRank+" bonus: " + CSVvalueGetter.GetFloat("upgrades","magazine","rank"+magazineRank));
			else
				GUI.Label(new Rect(300,100,200,20),"Magazine rank "+magazineRank+" bonus: 0");
			
			if(bulletsRank > 0)
				GUI.Label(new Rect(300,130,200,20),"Bullets rank "+bulletsRank+" bonus: " + CSVvalueGetter.GetFloat("upgrades","bullets","rank"+bulletsRank));
			else
				GUI.Label(new Rect(300,130,200,20),"Bullets rank "+bulletsRank+" bonus: 0");
			
			
			
			// Button i sits at x = 10 + 95i, so at 10, 105 and on up to 485, and clicking it sets
			// that rank. The five upgrade rows sit 80 pixels apart, from y 150 to y 470.
			for(int i=0;i<6;i++)
			{
				if(i == barrelRank)
					GUI.color = Color.green;
				else
					GUI.color = Color.red;
				
				if(GUI.Button(new Rect(10 + i*95, 150,80,60),"Barrel " + i) == true)
					Barrel(i);
			}
			
			for(int i=0;i<6;i++)
			{
				if(i == armorRank)
					GUI.color = Color.green;
				else
					GUI.color = Color.red;
				
				if(GUI.Button(new Rect(10 + i*95, 230,80,60),"Armor " + i) == true)
					Armor(i);
			}
			
			for(int i=0;i<6;i++)
			{
				if(i == scopeRank)
					GUI.color = Color.green;
				else
					GUI.color = Color.red;
				
				if(GUI.Button(new Rect(10 + i*95, 310,80,60),"Scope " + i) == true)
					Scope(i);
			}
			
			for(int i=0;i<6;i++)
			{
				if(i == magazineRank)
					GUI.color = Color.green;
				else
					GUI.color = Color.red;
				
				if(GUI.Button(new Rect(10 + i*95, 390,80,60),"Magazine " + i) == true)
					Magazine(i);
			}
			
			for(int i=0;i<6;i++)
			{
				if(i == bulletsRank)
					GUI.color = Color.green;
				else
					GUI.color = Color.red;
				
				if(GUI.Button(new Rect(10 + i*95, 470,80,60),"Bullets " + i) == true)
					Bullets(i);
			}
		}
		else
			GUI.Label(new Rect(10,10,200,20),"Still parsing/fetching!");
	}
}
