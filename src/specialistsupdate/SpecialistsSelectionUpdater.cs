/*
 * Exposes squadLogic to child objects and forwards ForwardButton to ArmorButton.
 */
using UnityEngine;

public class SpecialistsSelectionUpdater : MonoBehaviour
{
    public SquadLogic squadLogic; 
    void ForwardButton()
    {
        squadLogic.ArmorButton();
    }
}
