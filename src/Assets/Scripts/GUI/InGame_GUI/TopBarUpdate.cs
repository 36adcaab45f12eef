/*
 * Keeps the command-point and dog-tag counters on every bar in topBars in step with the
 * CommandPoints and DogTags stores. Update polls both stores each frame. Each refresh compares the
 * store value with its cached amount and rewrites the labels only when they differ, clamping
 * command points to 0..99999999 and dog tags to 0..99. Start runs both refreshes once when the
 * parent's name contains "BuyCommandPoints", and neither refresh does anything while
 * MenuProperties.nextMissionIsZombie is set.
 */
using UnityEngine;

public class TopBarUpdate : MonoBehaviour {
	public Transform[] topBars;
    public GameObject RealMoneyMenu;
	/// <summary>
	/// The -1 start values make the first comparison differ for any non-negative count, so the
	/// labels get written.
	/// </summary>
	private int cpAmount = -1;
    private int dtAmount = -1;

	private void UpdateCommandPointsIfNeeded()
    {
		if(MenuProperties.nextMissionIsZombie){return;}
        if(cpAmount != CommandPoints.GetCommandPoints())
        {
            cpAmount = CommandPoints.GetCommandPoints();
			
			if(cpAmount <0)
			{
				cpAmount =0;
			}
			else if(cpAmount > 99999999)
			{
				cpAmount = 99999999;
			}
            for (int i = 0; i < topBars.Length; i++)
            {
                topBars[i].FindChild("PointsBarPos").FindChild("CPAmountText").GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(cpAmount.ToString());
            }
        }
    }
    private void UpdateDogTagsIfNeeded()
    {
		if(MenuProperties.nextMissionIsZombie){return;}
        if (dtAmount != DogTags.GetDogTags())
        {
            dtAmount = DogTags.GetDogTags();
			if(dtAmount <0)
			{
				dtAmount =0;
			}
			else if(dtAmount > 99)
			{
				dtAmount = 99;
			}
            for (int i = 0; i < topBars.Length; i++)
            {
                topBars[i].FindChild("PointsBarPos").FindChild("DTAmountText").GetComponent<SpriteText>().Text = dtAmount.ToString();
            }
        }
    }
    void Start()
    {
        if(transform.parent != null && transform.parent.name.Contains("BuyCommandPoints"))
        {
            UpdateCommandPointsIfNeeded();
            UpdateDogTagsIfNeeded();
        }
    }
	void Update(){
		UpdateCommandPointsIfNeeded();
		UpdateDogTagsIfNeeded();
	}
    public void LoadRealMoneyMenu()
    {
        Instantiate(RealMoneyMenu, new Vector3(0f,0f,-20f), Quaternion.identity);
    }
}
