/*
 * Picks a camera by projection type from Camera.allCameras; each getter returns the last match in
 * that array, or logs a message and returns null when none matches.
 */
using UnityEngine;

public static class CameraSelector {
	public static Camera GetOrtho() {
		Camera camera = null;
		for( int i = 0; i < Camera.allCameras.Length; i++ ) {
			if( Camera.allCameras[i].orthographic ) {
				camera = Camera.allCameras[i];
			}
		}

		if( camera == null ) {
			Debug.Log( "No ortho camera found" );
		}

		return camera;
	}

	public static Camera GetPerspective() {
		Camera camera = null;
		for( int i = 0; i < Camera.allCameras.Length; i++ ) {
			if( !Camera.allCameras[i].orthographic ) {
				camera = Camera.allCameras[i];
			}
		}
		if( camera == null ) {
			Debug.Log( "No perspective camera found" );
		}

		return camera;
	}
}
