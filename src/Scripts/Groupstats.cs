/*
 * Draws Toughness and FirePower bars for the active squad. Each bar has a Total child fixed at
 * full length, a Potential child and a Current child, each sized as a fraction of the maximum for
 * the current soldier count. CalcMaxProperties supplies the maximum, current and potential values.
 * The potential values reflect selectedItem.
 */
using UnityEngine;



public class Groupstats : MonoBehaviour {
    [HideInInspector]
	public Color totalColor;
    [HideInInspector]
	public Color currentColor;
    [HideInInspector]
	public Color potentialColor;
	
	private float maxStrength, maxFirePower;
	private float currentStrength, currentFirePower;
	private float potentialStength, potentialFirePower;
	private CalcMaxProperties calc;
	
    [HideInInspector]
	public PlayerPurchasedStuff.ItemType selectedItem;
	
	// Use this for initialization
	void Start () {	
	}
		
	void EditBarValue(Transform t, string name, Color c, float size){
		Transform total = t.FindChild(name);
		BarSize bar = total.GetComponent<BarSize>();
		
		bar.SetColor(c);
		bar.size = size;
	}
	
	/// <summary>
	/// Potential is raised to at least current so it never draws shorter than the Current bar. A
	/// current of 0.6 with a potential of 0.4 draws both at 0.6.
	/// </summary>
	void EditValues(Transform t, float current, float potential){
		EditBarValue(t, "Total", totalColor, 1);
		
        if(potential < current)
            potential = current;

		EditBarValue(t, "Potential", potentialColor, potential);
		EditBarValue(t, "Current", currentColor, current);
	}	
	
	public void UpdateBars()
    {
        if(SoldierStorage.activeSoldiers == null)
			return;
		
		if(SoldierStorage.activeSoldiers.Length <= 0)
			return;
		
		if(calc == null)
			calc = GetComponent<CalcMaxProperties>();
		
		// The maximums are computed once and then reused while positive, so they reflect the
		// soldier count at the first successful call.
		if(maxStrength <= 0)
			maxStrength = calc.GetMaxStrength(SoldierStorage.activeSoldiers.Length);
		
		if(maxFirePower <= 0)
			maxFirePower = calc.GetMaxFirePower(SoldierStorage.activeSoldiers.Length);

        // Stops here when either maximum is still zero, before the ratios below would divide by
        // it.
        if (maxStrength == 0 || maxFirePower == 0)
            return;

        // 20150209 卡片状态不变
        if (PlayerPurchasedStuff.GetItemClass(selectedItem) == PlayerPurchasedStuff.ItemClass.specialist) 
        {
            // A specialist selection is cleared to empty when PlayerPurchasedStuff reports
            // specialists full.
            if (PlayerPurchasedStuff.IsSpecialistsFull())
                selectedItem = PlayerPurchasedStuff.ItemType.empty;
        }
		
	
		currentStrength = calc.GetCurrentStrength();
		potentialStength = calc.GetPontentialStength(selectedItem);
		
		currentFirePower = calc.GetCurrentFirePower();
		potentialFirePower = calc.GetPotentialFirePower(selectedItem);
		
		// Each bar length is a value divided by its maximum. For example, a current strength of 30
		// against a maximum of 60 draws the Current bar at 0.5.
		EditValues(this.transform.FindChild("Toughness"), currentStrength / maxStrength, potentialStength / maxStrength);
		EditValues(this.transform.FindChild("FirePower"), currentFirePower / maxFirePower, potentialFirePower / maxFirePower);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
