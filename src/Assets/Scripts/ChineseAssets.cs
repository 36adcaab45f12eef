/*
 * On the first LateUpdate only, when the language is Chinese, switches this object's SpriteText to
 * the Chinese font and material, picking the gradient material and an orange color when gradient
 * is set. runOnce is set in every case, so a later language change has no effect.
 */
using UnityEngine;

public class ChineseAssets : MonoBehaviour {

	public bool gradient;
	TextAsset font;
	bool runOnce;
	void Start () {

	}
	
	void LateUpdate () {
		if ( !runOnce ) {
		if( TextManager.language == "Chinese" ) {

			// A missing render camera is filled from the object tagged UICamera, if such an object
			// exists.
			if( transform.GetComponent<SpriteText>().RenderCamera == null ) {
				var cam = GameObject.FindGameObjectWithTag( "UICamera" );
				if( cam != null ) {
					transform.GetComponent<SpriteText>().renderCamera = cam.GetComponent<Camera>();
				}
			}

			if( gradient ) {
				transform.GetComponent<SpriteText>().SetFont( (TextAsset)Resources.Load( "Chinese/chinese" ), (Material)Resources.Load( "Chinese/chinesematgradient" ) );
				transform.GetComponent<SpriteText>().SetColor( new Color( 247f / 256f, 145f / 256f, 30f / 256f) );
			}
			else
				transform.GetComponent<SpriteText>().SetFont( (TextAsset)Resources.Load( "Chinese/chinese" ), (Material)Resources.Load( "Chinese/chinesemat" ) );
			transform.GetComponent<SpriteText>().CharacterSpacing = 1;
		}
		}
		runOnce = true;
	}
}
