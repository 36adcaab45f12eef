/*
 * A clicked item button stores its item in a static field shared by all instances and forwards the
 * selection to InGameMenuNew. DoHighlight compares that shared selection with this button's item
 * and scales the parent up or back down.
 */
using UnityEngine;

public class InGameMenuItemButtonNew : MonoBehaviour {
    private const float buttonAnimationTime = 0.75f;
    public ItemBase.ItemName itemName;
    public Transform InGameMenu;
    private InGameMenuNew scriptToCall;

    void Start()
    {
        scriptToCall = InGameMenu.GetComponent<InGameMenuNew>();
        parentOriginalScale = transform.parent.transform.localScale.x;
    }

    void Update () 
    {
        if (PauseGame.IsPaused())
        {
        }
    }
    
    public void OnClick() 
    {
        currentlySelectedItem = itemName;
        scriptToCall.SelectItem(itemName);
    }

    /// <summary>
    /// ResetHighlight restores this value, so after a reset only a button configured for
    /// UnlockSpecialists counts as selected.
    /// </summary>
    private static ItemBase.ItemName currentlySelectedItem = ItemBase.ItemName.UnlockSpecialists;
    public static void ResetHighlight()
    {
        currentlySelectedItem = ItemBase.ItemName.UnlockSpecialists;
    }

    private float parentOriginalScale;
    private bool goBigNext = true;
    /// <summary>
    /// goBigNext makes each tween start once per change: scale up to 1.3 times the parent's Start
    /// scale on selection, and back down on deselection.
    /// </summary>
    private void DoHighlight()
    {
        if (currentlySelectedItem == itemName)
        {
            if (goBigNext)
            {
                goBigNext = false;
                iTween.ScaleTo(transform.parent.gameObject, iTween.Hash("scale", 1.3f * new Vector3(parentOriginalScale, parentOriginalScale, parentOriginalScale), "time", buttonAnimationTime, "ignoretimescale", true));
            }
        }
        else
        {
            if (goBigNext == false)
            {
                goBigNext = true;
                iTween.ScaleTo(transform.parent.gameObject, iTween.Hash("scale", new Vector3(parentOriginalScale, parentOriginalScale, parentOriginalScale), "time", buttonAnimationTime, "ignoretimescale", true));
            }
        }
    }
}
