/*
 * On Start, loads the scene named start_2 straight away.
 */
using UnityEngine;

public class CheckCloudSave : MonoBehaviour {
	
	void Start() {
		LoadNextScene();
	}
	
	void ShowOverWriteDialog() {
	}
	
	void LoadNextScene() {
		Application.LoadLevel("start_2");
	}
	
	void OverWriteLocalWithCloud() {
	}
}
