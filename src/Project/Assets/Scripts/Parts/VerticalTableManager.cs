using UnityEngine;

// The vertical tab buttons (VerticalTableItem children): shows the panel of one and hides the others.
public class VerticalTableManager : MonoBehaviour
{
	public TabPanelType currentTab = TabPanelType.none;

	public void SwitchTab(TabPanelType type)
	{
		currentTab = type;
		ShowPanel(type);
	}

	// a panel inside another tab's panel keeps that panel shown
	public void ShowPanel(TabPanelType type)
	{
		VerticalTableItem[] items = GetComponentsInChildren<VerticalTableItem>(true);
		Transform shown = null;
		foreach (VerticalTableItem item in items)
		{
			if (item.type == type && item.ControlPanel) shown = item.ControlPanel.transform;
		}
		foreach (VerticalTableItem item in items)
		{
			if (item.ControlPanel) item.ControlPanel.SetActive(shown != null && shown.IsChildOf(item.ControlPanel.transform));
		}
	}
}
