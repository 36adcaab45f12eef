/*
 * Pulses the alpha of the Highlight child with a sine of real time while no level is running or
 * the game is paused, and shows only one pulse in four. The whole object is destroyed when
 * MenuProperties.IABrelease is false, and the highlight child is removed in the boot_camp scene.
 */
using UnityEngine;

public class ShoppingCartButtonAnimation : MonoBehaviour
{
    private float highlightSpeed = 3.0f;
    private  int highlightRemainder = 4;

    private Transform hightlightTransform;
    private Color hightlightColor;
    private float hightlightAValue = 0;
    private int highlightCounter = 0;
    private bool showHightlight = true;
    private bool takeNewCounter = false;

    private UIActionBtn uiActionBtn;

    // Use this for initialization
    void Start()
    {
        if (!MenuProperties.IABrelease)
        {
            Destroy(gameObject);
            return;
        }

        hightlightTransform = transform.FindChild("Highlight");

        uiActionBtn = GetComponent<UIActionBtn>();

        if (Application.loadedLevelName == "boot_camp")
        {
            Destroy(hightlightTransform.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hightlightTransform != null)
        {
            // Runs outside levels, and inside a level only while paused.
            if (!LevelStatics.isLevelStarted || (LevelStatics.isLevelStarted && PauseGame.IsPaused()))
            {
                hightlightAValue = Mathf.Sin(Time.realtimeSinceStartup * highlightSpeed);
                
                if (showHightlight && (uiActionBtn.controlState != UIButton.CONTROL_STATE.SELECTED && uiActionBtn.controlState != UIButton.CONTROL_STATE.FOCUSED))
                {
                    hightlightColor = hightlightTransform.renderer.material.color;
                    hightlightColor.a = hightlightAValue;
                }

                // A selected or focused button gets zero alpha whatever the pulse is.
                if (uiActionBtn.controlState == UIButton.CONTROL_STATE.SELECTED || uiActionBtn.controlState == UIButton.CONTROL_STATE.FOCUSED)
                {
                    hightlightColor.a = 0.0f;
                }


                // A rise above 0 arms takeNewCounter, and the next fall to 0 or below counts one
                // pulse. With highlightRemainder at 4, pulses 1 to 3 leave showHightlight false
                // and pulse 4 sets it true.
                if (takeNewCounter == false && hightlightAValue > 0.0f)
                    takeNewCounter = true;

                if (hightlightAValue <= 0.0f && takeNewCounter == true)
                {
                    highlightCounter++;
                    takeNewCounter = false;

                    showHightlight = false;
                    if (highlightCounter % highlightRemainder == 0)
                        showHightlight = true;
                }

                hightlightTransform.renderer.material.SetColor("_Color", hightlightColor);
            }
        }
    }
}
