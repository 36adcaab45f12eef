/*
 * Forces the stored action button into the ACTIVE state whenever Update runs, and skips a null
 * button.
 */
using UnityEngine;

public static class LastButtonDown
{
    public static UIActionBtn activeButton;

    public static void Update()
    {
        if (activeButton != null)
        {
            activeButton.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
        }
    }
}
