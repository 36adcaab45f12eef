/*
 * Handles the revive offer box. Buying calls PopupCall(true) on the LevelEndCheck of the object
 * tagged LevelEnd and raises the static isReLiveAirStrike flag, while closing passes false. Both
 * paths then destroy ReliveBox.
 */
using UnityEngine;

public class IngameReliveLogic : MonoBehaviour
{
    public GameObject ReliveBox;
    /// <summary>
    /// Static, so it outlives this object and other code can read it; Start clears it each time a
    /// new instance starts.
    /// </summary>
    public static bool isReLiveAirStrike = false;

    // Use this for initialization
    private void Start()
    {
        isReLiveAirStrike = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BuyRelive()
    {
        GameObject levelObj = GameObject.FindGameObjectWithTag("LevelEnd");
        if (levelObj != null)
        {
            levelObj.transform.GetComponent<LevelEndCheck>().PopupCall(true);
        }
        isReLiveAirStrike = true;
        doClose();
    }

    public void Close()
    {
        GameObject levelObj = GameObject.FindGameObjectWithTag("LevelEnd");
        if (levelObj != null)
        {
            levelObj.transform.GetComponent<LevelEndCheck>().PopupCall(false);
        }

        doClose();
    }

    void doClose()
    {
        if(ReliveBox != null)
        {
            UnityEngine.Object.Destroy(ReliveBox);
        }
    }
}
