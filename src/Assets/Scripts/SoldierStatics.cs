using UnityEngine;
[AddComponentMenu("Troopers/Soldier/SoldierStatics")]
public class SoldierStatics : MonoBehaviour
{
    private int id;
    private string soldierName = string.Empty;
    /// <summary>
    /// Public so the rank can be set in the inspector. The other fields stay at 0 or empty until
    /// their setters run.
    /// </summary>
    public SoldierStorage.SoldierRanks soldierRank;
    private float soldierXP;

    private Transform rankPlane;
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {

    }
    /// <summary>
    /// Start is called just before any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {

    }
    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {

    }
    /// <summary>
    /// Sets the name.
    /// </summary>
    /// <param name="nam">New name.</param>
    public void SetName(string nam)
    {
        soldierName = nam;
    }
    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>The name.</returns>
    public string GetName()
    {
        return soldierName;
    }
    /// <summary>
    /// Sets the I.
    /// </summary>
    /// <param name="newID">New I.</param>
    public void SetID(int newID)
    {
        id = newID;
    }
    /// <summary>
    /// Gets the I.
    /// </summary>
    /// <returns>The I.</returns>
    public int GetID()
    {
        return id;
    }
    /// <summary>
    /// Increases the rank.
    /// </summary>
    /// <returns><c>true</c>, if rank was increased, <c>false</c> otherwise.</returns>
    private bool IncreaseRank()
    {
        if (soldierRank != SoldierStorage.SoldierRanks.General)
        {
            // General is the last SoldierRanks member, so one step up from any other rank stays
            // inside the enum. At General nothing changes and false is returned.
            soldierRank = soldierRank + 1;

            return true;
        }

        return false;
    }
    /// <summary>
    /// Gets the rank.
    /// </summary>
    /// <returns>The rank.</returns>
    public SoldierStorage.SoldierRanks GetRank()
    {
        return soldierRank;
    }
    /// <summary>
    /// Sets the rank.
    /// </summary>
    /// <param name="soldierRankSet">Soldier rank set.</param>
    public void SetRank(SoldierStorage.SoldierRanks soldierRankSet)
    {
        soldierRank = soldierRankSet;
    }
    /// <summary>
    /// Adds the xp.
    /// </summary>
    /// <param name="xpAdd">Xp add.</param>
    public void AddXP(float xpAdd)
    {
        // Rank is not derived from xp here. Adding xp never promotes; only SetRank or IncreaseRank
        // change soldierRank.
        soldierXP += xpAdd;
    }
    /// <summary>
    /// Gets the xp.
    /// </summary>
    /// <returns>The xp.</returns>
    public float GetXP()
    {
        return soldierXP;
    }
    /// <summary>
    /// Sets the xp.
    /// </summary>
    /// <param name="xpSet">Xp set.</param>
    public void SetXP(float xpSet)
    {
        soldierXP = xpSet;
    }
}
