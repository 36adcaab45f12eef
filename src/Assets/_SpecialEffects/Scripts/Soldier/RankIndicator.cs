/*
 * Shows the parent soldier's rank as a GUI texture clone that follows the soldier in viewport
 * space. It fades in to an alpha of 0.4 while the health bar is hidden and fades out to 0 while it
 * is shown. When the level is not running it is hidden and reset to full alpha, so it shows at
 * once when play resumes.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Soldier/RankIndicator")]
public class RankIndicator : MonoBehaviour {
	private Transform myTransform;
	public Transform rankIndicator;
	public Transform healthBar;
	private HealthBar healthBarScript;
	private float fadeInTimeCounter;
	private float fadeOutTimeCounter;
	private Color color;
	
	private bool fadeIn;
	private bool fadeOut;

	public float scaleFactor = 0.02f;
	private float fadeInTime = 0.7f;
	public float fadeOutTime = 0.7f;
	private float maxAlpha = 0.4f;
	
	private void Awake() {
		myTransform = transform;
	}

	// Use this for initialization
	void Start () {
		#region Rank texture
		// The parent must carry SoldierStatics; its rank picks the texture.
		SoldierStorage.SoldierRanks soldierRank = myTransform.parent.GetComponent<SoldierStatics>().GetRank();
		rankIndicator.guiTexture.texture = RankTextureFetcher.GetTexture(soldierRank, true);
		
		// The texture is set before cloning so the clone carries it; the field then points at the
		// clone, which OnDestroy matches by its "(Clone)" name.
		rankIndicator = Instantiate(rankIndicator, rankIndicator.position, rankIndicator.rotation) as Transform;
		Rect pixelInset = rankIndicator.guiTexture.pixelInset;
		float aspect = Screen.width / Screen.height;
		// Height scales with screen width: at 1280 pixels wide and 0.02 this gives 25.6 pixels.
		// The negative half offsets below centre the icon on its position.
		pixelInset.height = Screen.width * scaleFactor;
		pixelInset.width = pixelInset.height * aspect;
		pixelInset.x = pixelInset.width * -0.5f;
		pixelInset.y = pixelInset.height * -0.5f;
		rankIndicator.guiTexture.pixelInset = pixelInset;
		
		if (Camera.mainCamera != null) {
			Vector3 screenPoint = Camera.mainCamera.WorldToScreenPoint(myTransform.position);
			// Dividing by screen size turns pixel coordinates into the 0–1 range a GUITexture
			// position uses.
			screenPoint.x = screenPoint.x / Screen.width;
			screenPoint.y = screenPoint.y / Screen.height;
			screenPoint.z = GameSettings.zValueForRank;
			rankIndicator.position = screenPoint;
		}
		#endregion
		
		healthBarScript = healthBar.GetComponent<HealthBar>();
	}
	
	// Update is called once per frame
	void Update () {
		if (LevelStatics.myMainCamera != null  &&  LevelStatics.isLevelGameOn) {
			rankIndicator.guiTexture.enabled = true;
			
			Vector3 screenPoint = LevelStatics.myMainCamera.WorldToScreenPoint(myTransform.position);
			screenPoint.x = screenPoint.x / Screen.width;
			screenPoint.y = screenPoint.y / Screen.height;
			screenPoint.z = GameSettings.zValueForRank;
			rankIndicator.position = screenPoint;
			
			if (healthBarScript.IsHealthBarActive() == false) {
				// Fading in starts whenever alpha is below the cap. Alpha rises by deltaTime / 0.7
				// per frame, so 0 to 0.4 takes about 0.28 seconds.
				if (rankIndicator.guiTexture.color.a < maxAlpha) {
					fadeIn = true;
				}
				if (fadeIn) {
					// When the counter runs out, it reloads and the flag clears; the next frame
					// raises the flag again if alpha is still under the cap.
					if (fadeInTimeCounter <= 0) {
						fadeInTimeCounter = fadeInTime;
						fadeIn = false;
					} else {
						fadeInTimeCounter -= Time.deltaTime;
						
						color = rankIndicator.guiTexture.color;
						if (color.a < maxAlpha) {
							color.a += Time.deltaTime * (1 / fadeInTime);
							if (color.a > maxAlpha) {
								color.a = maxAlpha;
							}
							rankIndicator.guiTexture.color = color;
						}
					}
				}
			} else {
				if (rankIndicator.guiTexture.color.a > 0) {
					fadeOut = true;
				}
				if (fadeOut) {
					// fadeOutTimeCounter starts at zero, so the first fade-out frame only reloads
					// the counter and clears the flag.
					if (fadeOutTimeCounter <= 0) {
						fadeOutTimeCounter = fadeOutTime;
						fadeOut = false;
					} else {
						fadeOutTimeCounter -= Time.deltaTime;
						
						color = rankIndicator.guiTexture.color;
						if (color.a > 0) {
							color.a -= Time.deltaTime * (1 / fadeOutTime);
							if (color.a < 0) {
								color.a = 0;
							}
							rankIndicator.guiTexture.color = color;
						}
					}
				}
			}
		} else {
			color = rankIndicator.guiTexture.color;
			color.a = maxAlpha;
			rankIndicator.guiTexture.color = color;
			fadeInTimeCounter = fadeInTime;
			fadeIn = false;
			rankIndicator.guiTexture.enabled = false;
		}
	}

	// This is here to update rank
	public void UpdateRank() {
		// Re-reads the rank and resizes the existing clone without making a new one.
		SoldierStorage.SoldierRanks soldierRank = myTransform.parent.GetComponent<SoldierStatics>().GetRank();
		rankIndicator.guiTexture.texture = RankTextureFetcher.GetTexture(soldierRank, true);
		Rect pixelInset = rankIndicator.guiTexture.pixelInset;
		float aspect = Screen.width / Screen.height;
		pixelInset.height = Screen.width * scaleFactor;
		pixelInset.width = pixelInset.height * aspect;
		pixelInset.x = pixelInset.width * -0.5f;
		pixelInset.y = pixelInset.height * -0.5f;
		rankIndicator.guiTexture.pixelInset = pixelInset;
	}

	void OnDestroy() {
		if (rankIndicator != null && rankIndicator.name.Contains("(Clone)")) {
			Destroy(rankIndicator.gameObject);
		}
	}
}
