/*
 * Each frame outside a running, unpaused level, tints the child SpriteText grey when this object's
 * UIActionBtn is disabled and off-white otherwise.
 */
using UnityEngine;

public class InactiveTextColor : MonoBehaviour
{
    Transform myTransform;
    
    // Use this for initialization
    void Start() { }
    
    // Update is called once per frame
    void Update()
    {
        // During active play the colors are not refreshed, so they only update in menus or while
        // paused.
        if ( LevelStatics.isLevelStarted && !PauseGame.IsPaused() ) return;
        UIActionBtn toggleButton = transform.GetComponent<UIActionBtn>();
        if (toggleButton != null)
        {
            SpriteText spr = gameObject.GetComponentInChildren<SpriteText>();
            if (spr != null)
            {
                if ( toggleButton.controlState == UIButton.CONTROL_STATE.DISABLED)
                    spr.SetColor(Color.grey);
                else
                    spr.SetColor(new Color(0.97f, 0.95f, 0.905f));
            }
        }

    }
}
