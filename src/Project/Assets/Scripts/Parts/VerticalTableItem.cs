/*
 * A tab entry that, when clicked, asks its manager to show the panel for its type, but only when a
 * ControlPanel is assigned.
 */
using UnityEngine;

public class VerticalTableItem : MonoBehaviour
{
    public VerticalTableManager manager;
    public GameObject ControlPanel;
    public TabPanelType type = TabPanelType.none;
	// Use this for initialization
	void Start () {
	
	}

    public void ClickTable()
    {
        if (ControlPanel)
        {
            manager.ShowPanel(type);
        }
        else
        {
            Debug.Log("没有控制对象");
        }
    }
}
