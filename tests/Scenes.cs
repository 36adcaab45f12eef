// Scene parts that several tests need, built as the game's scenes hold them.
using UnityEngine;
using UnityEngine.StandIn;

public static class Scenes
{
	/// <summary>The orthographic 2D camera the menus and popups place themselves in front of.</summary>
	public static Camera Camera2D()
	{
		GameObject go = new GameObject("Camera2D");
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 320f;
		return camera;
	}

	/// <summary>The popup prefab PopupFactory loads: a PopupController with its texts, image and buttons.</summary>
	public static GameObject PopupPrefab()
	{
		GameObject root = new GameObject("Popup");
		root.SetActive(false);
		new GameObject("BlackPlane").transform.parent = root.transform;
		root.transform.Find("BlackPlane").gameObject.AddComponent<MeshRenderer>();
		Transform part = new GameObject("Popup").transform;
		part.parent = root.transform;
		PopupController popup = root.AddComponent<PopupController>();
		popup.topicGO = Child(part, "Topic").gameObject.AddComponent<SpriteText>().transform;
		popup.textGO = Child(part, "Text").gameObject.AddComponent<SpriteText>().transform;
		popup.popupImage = Child(part, "Image").gameObject.AddComponent<MeshRenderer>().transform;
		popup.button1 = Button(part, "Button1", popup, "Button1Click");
		popup.button2 = Button(part, "Button2", popup, "Button2Click");
		popup.button3 = Button(part, "Button3", popup, "Button3Click");
		popup.button1Highlight = Button(part, "Button1Highlight", popup, "Button1Click");
		popup.button2Highlight = Button(part, "Button2Highlight", popup, "Button2Click");
		Runtime.RegisterAsset(PopupFactory.popupPrefabPath, root);
		return root;
	}

	/// <summary>The object at a path under root, made (with the missing parents) if it isn't there.</summary>
	public static GameObject At(GameObject root, string path, string tag = null)
	{
		Transform parent = root.transform;
		foreach (string name in path.Split('/'))
		{
			Transform child = parent.Find(name);
			if (child == null)
			{
				child = new GameObject(name).transform;
				child.parent = parent;
			}
			parent = child;
		}
		if (tag != null) parent.tag = tag;
		return parent.gameObject;
	}

	static Transform Child(Transform parent, string name)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

	static Transform Button(Transform parent, string name, MonoBehaviour target, string method)
	{
		Transform t = Child(parent, name);
		UIActionBtn button = t.gameObject.AddComponent<UIActionBtn>();
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		Child(t, "Text").gameObject.AddComponent<SpriteText>();
		return t;
	}

	/// <summary>Presses the popup's button whose text is the given one.</summary>
	public static bool PressPopupButton(string text)
	{
		foreach (PopupController popup in Object.FindObjectsOfType<PopupController>())
			foreach (UIActionBtn button in popup.GetComponentsInChildren<UIActionBtn>())
			{
				SpriteText label = button.GetComponentInChildren<SpriteText>();
				if (label != null && label.Text == text) { button.Click(); return true; }
			}
		return false;
	}
}
