/*
 * Projects the world positions of the player's soldiers and the mission objectives onto a screen
 * rectangle that the caller supplies, and draws indicator textures there with Unity's
 * immediate-mode GUI. When showAllEnemies is set, it also shows enemies, vehicles, buildings and
 * collectables. ActivateMap stores the rectangle and calls SetSoldiersAndObjectivesPositionsInMap,
 * which converts each world position into a map point once, through GetPositionInMap and this
 * object's collider bounds. OnGUI then redraws those stored points every frame without searching
 * the scene again, apart from the boot camp landing-zone check. Update advances a shared animation
 * counter that BeatIndicator uses to pulse and RotateIndicator uses to spin, and positions refresh
 * only when ActivateMap or SetShowAllEnemies runs again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The map area is defined by this object's transform and collider bounds: the transform position
/// is the corner with the smallest x and largest z, and the bounds size sets how much world space
/// the map rectangle covers.
/// </summary>
[AddComponentMenu ("Troopers/Level/Map")]
public class Map : MonoBehaviour {
	//Map indicators
	public Texture soldierIndicator;
	public Texture prisonersIndicator;
	public Texture enemyCharacterIndicator;
	public Texture objectiveIndicator;
	public Texture vehicleIndicator;
	public Texture buildingIndicator;
	public Texture endPointIndicator;
	public Texture collectableIndicator;
	public Texture primaryIndicator;
	
	/// <summary>
	/// Cached in Awake so that GetPositionInMap and PositionToGridString can read the map's world
	/// origin without looking up the transform component each time.
	/// </summary>
	private Transform myTransform;

	/// <summary>
	/// Set once in Start to 5% of the screen height, and the width is made equal so the indicators
	/// are square; on a 1080-pixel-high screen both are 54 pixels.
	/// </summary>
	private float indicatorsHeight;
	private float indicatorsWidth;
	/// <summary>
	/// These are map-space points in GUI pixels, filled by SetSoldiersAndObjectivesPositionsInMap
	/// and read by OnGUI; they are snapshots that do not follow moving objects between refreshes.
	/// </summary>
	private Vector2 soldiersPosition;
	private Vector2 levelEndPosition;
	private Vector2[] enemyPositions;
	private Vector2[] eliminatesPositions;
	private Vector2[] resquesPositions;
	private Vector2 bodyguardsPosition;
	private Vector2[] hitrunsPositions;
	private Vector2[] buildingPositions;
	private Vector2[] tankPositions;
	private Vector2[] technicalPositions;
	private Vector2[] movingBarrackPositions;
	private Vector2[] migPositions;
	private Vector2[] collectablesPositions;
	/// <summary>
	/// This array collects the points for every Eliminate, DestroyBuildings, DestroyVehicles and
	/// DestroyAll target across all of the level's primary modes, appended one mode after another
	/// by AddPrimaryPositions.
	/// </summary>
	private Vector2[] primaryPositions;
	
	private bool isActive;
	/// <summary>
	/// isActive is set by ActivateMap and cleared by DeactivateMap, while isMapActive can be
	/// toggled on its own; OnGUI draws only when both are true and isPause is false.
	/// </summary>
	private bool isMapActive;
	private Color color;
	private GameObject levelEnd;
	private LevelEndCheck levelEndCheck;
	/// <summary>
	/// Holds real time multiplied by animationUpdateSpeed; it drives both the sine pulse and the
	/// rotation angle.
	/// </summary>
	private float animationCounter;
	/// <summary>
	/// Objective rings are drawn 1.5 times the base indicator size, so with 54-pixel indicators a
	/// ring is 81 pixels across.
	/// </summary>
	private float objectivesIndicatorSizeFactor = 1.5f;
	
	//Animation Speed
	public float showAnimationUpdateSpeed = 30.0f;
	public float hideAnimationUpdateSpeed = 30.0f;
	public float maxAlpha = 0.75f;
	private float animationUpdateSpeed = 8.0f;
	
    //Temp variables
	private Rect rect;
	private Vector2 pivot;
	private Matrix4x4 matrixBackup;
	
	//End temp Variables
	
	//Var that controls all enemy positions
	public bool showAllEnemies = false;
	/// <summary>
	/// These two flags are recomputed on each refresh while showAllEnemies is set. They are cleared
	/// when a DestroyAll mode already marks every vehicle or building as an objective, so those
	/// objects are not drawn twice.
	/// </summary>
	private bool showEnemyBuildingsInShowAllEnemies = true;
	private bool showEnemyVehiclesInShowAllEnemies = true;
	
	/// <summary>
	/// Cleared when the scene has neither a Soldier-tagged object nor a SoldierStartPoint, so no
	/// soldier indicator is drawn.
	/// </summary>
	private bool drawSoldierIndicator = true;
	
	
	LevelSettings levelSettings;
	/// <summary>
	/// Both arrays stay null when no object tagged Settings with a LevelSettings component exists;
	/// in that case OnGUI skips the whole objective section.
	/// </summary>
	private PrimaryMissions.LevelEndModes[] levelEndModes;
	private SecondaryMissions.SecondaryLevelEndModes[] secondaryLevelEndModes;
	/// <summary>
	/// These values are the screen rectangle of the map as given to ActivateMap; GetPositionInMap
	/// scales world distances into it.
	/// </summary>
	private float mapXOffset;
	private float mapYOffset;
	private float mapWidth;
	private float mapHeight;

	/// <summary>
	/// Set by PauseMapIndicators only while the map is active; ActivateMap and UnpauseMapIndicators
	/// clear it.
	/// </summary>
	private bool isPause;

	private bool isBootCampLevel;
	
	void Awake(){
		myTransform = transform;
	}
	
	// Use this for initialization
	void Start () {
		// The mission lists for the current level come from the level number held by LevelSettings
		// on the Settings-tagged object.
		GameObject settingsObj = GameObject.FindGameObjectWithTag("Settings");
		if(settingsObj != null){
			levelSettings = settingsObj.GetComponent<LevelSettings>();
			
			if(levelSettings != null){
				levelEndModes = PrimaryMissions.GetLevelPrimaryMissions(levelSettings.levelNumber);
				
				secondaryLevelEndModes = SecondaryMissions.GetLevelSecondaryMissions(levelSettings.levelNumber);
			}
		}
		
		// Indicator size depends on the screen height at Start, so a later change of resolution
		// does not resize the indicators.
		indicatorsHeight = Screen.height*.05f;
		indicatorsWidth = indicatorsHeight;
		
		// Stores the LevelEnd object and its LevelEndCheck. If LevelEnd is not found yet,
		// SetSoldiersAndObjectivesPositionsInMap retries the lookup on a later refresh.
		FindGameObjects();
		
		if (Application.loadedLevelName == GameSettings.bootCampSceneName) {
			isBootCampLevel = true;
		}
	}

	private void FindGameObjects(){
		
		levelEnd = GameObject.Find("LevelEnd");
		if(levelEnd != null){
			levelEndCheck = levelEnd.GetComponent<LevelEndCheck>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isActive){
			// Time.realtimeSinceStartup ignores Time.timeScale, so the pulse and spin keep moving
			// when game time is scaled to zero. With the speed of 8, the pulse completes one sine
			// cycle about every 0.785 seconds.
			animationCounter = Time.realtimeSinceStartup*animationUpdateSpeed;
		}
	}
	
	void OnGUI(){
		// Draw order sets layering: the soldier indicator is drawn first, so later objective and
		// enemy indicators are painted over it.
		if(isActive && isMapActive && !isPause){
			//Draw soldiers
			if(soldierIndicator != null && drawSoldierIndicator){
				BeatIndicator(soldiersPosition, soldierIndicator);
			}
			
			// In boot camp the landing zone is queried every frame through the BootCamp component,
			// but levelEndPosition itself is only updated during a refresh.
			if(isBootCampLevel) {
				BootCamp levelEnd = GameObject.FindGameObjectWithTag ("LevelEnd").transform.GetComponent<BootCamp>();
				if (levelEnd != null && levelEnd.IsLandingZoneActive()) {
					BeatIndicator (levelEndPosition, endPointIndicator);
				}
			}

			//If cheat to show all enemies activated we draw it
			if(showAllEnemies){
				// These layers use arrays filled only during a refresh with showAllEnemies on.
				// Entries moved to (10000,10000) are still drawn, but at that far point instead of
				// at the objective's spot.
				for(int i = 0; i < enemyPositions.Length; i++){
					ShowStaticIndicator(enemyPositions[i], enemyCharacterIndicator);
				}
				// Each vehicle tag has its own array, but all four are gated by the same flag,
				// which is false when a DestroyAllEnemyVehicles mode is present.
				if(showEnemyVehiclesInShowAllEnemies){
					for(int i=0;i < tankPositions.Length;i++){
						ShowStaticIndicator(tankPositions[i], vehicleIndicator);
					}
				}
				if(showEnemyVehiclesInShowAllEnemies){
					for(int i=0;i < technicalPositions.Length;i++){
						ShowStaticIndicator(technicalPositions[i], vehicleIndicator);
					}
				}
				if(showEnemyVehiclesInShowAllEnemies){
					for(int i=0;i < movingBarrackPositions.Length;i++){
						ShowStaticIndicator(movingBarrackPositions[i], vehicleIndicator);
					}
				}
				if(showEnemyVehiclesInShowAllEnemies){
					for(int i=0;i < migPositions.Length;i++){
						ShowStaticIndicator(migPositions[i], vehicleIndicator);
					}
				}
				if(showEnemyBuildingsInShowAllEnemies){
					for(int i=0;i < buildingPositions.Length;i++){
						ShowStaticIndicator(buildingPositions[i], buildingIndicator);
					}
				}
				
				// Collectables have no gating flag; every tagged collectable found at the last
				// refresh is drawn.
				for(int i = 0; i < collectablesPositions.Length; i++){
					ShowStaticIndicator(collectablesPositions[i], collectableIndicator);
				}
			}
			
			// Objectives need both the LevelEndCheck and at least one primary mode; the landing
			// zone pulses only once LevelEndCheck reports it as activated.
			if(levelEndCheck != null && levelEndModes != null && levelEndModes.Length > 0){
				//Draw objectives
				if(levelEndCheck != null && levelEndCheck.IsLandingZoneActivated()){
					BeatIndicator(levelEndPosition, endPointIndicator);
				}

				// A level can have several primary modes. Each mode draws from the shared
				// primaryPositions array, so for example Eliminate together with DestroyBuildings
				// draws every target point twice at the same spots.
				for(int i = 0; i < levelEndModes.Length; i++){
					switch(levelEndModes[i]){
					
					// Each objective is drawn as a static marker with a spinning ring over it.
					case PrimaryMissions.LevelEndModes.Eliminate:
						for(int j = 0; j < primaryPositions.Length; j++){
							ShowStaticIndicator(primaryPositions[j], primaryIndicator);
							RotateIndicator(primaryPositions[j], objectiveIndicator);
						}
					break;
					
					// Prisoners pulse individually at the positions of all CivilianSoldier-tagged
					// objects found at the last refresh.
					case PrimaryMissions.LevelEndModes.Resque:
						for(int j = 0; j < resquesPositions.Length; j++){
							BeatIndicator(resquesPositions[j], prisonersIndicator);
						}
					break;
					
					// Bodyguard shows a single pulsing marker at the averaged escort position.
					case PrimaryMissions.LevelEndModes.Bodyguard:
						BeatIndicator(bodyguardsPosition, prisonersIndicator);
					break;
					
					case PrimaryMissions.LevelEndModes.DestroyAllEnemyBuildings:
					case PrimaryMissions.LevelEndModes.DestroyBuildings:
						for(int j = 0; j < primaryPositions.Length; j++){
							ShowStaticIndicator(primaryPositions[j], primaryIndicator);
							RotateIndicator(primaryPositions[j], objectiveIndicator);
						}
					break;
					
					case PrimaryMissions.LevelEndModes.DestroyAllEnemyVehicles:
					case PrimaryMissions.LevelEndModes.DestroyVehicles:
						for(int j = 0; j < primaryPositions.Length; j++){
							ShowStaticIndicator(primaryPositions[j], primaryIndicator);
							RotateIndicator(primaryPositions[j], objectiveIndicator);
						}
					break;
				}	
				}
			}
			
			
		}
	}
	
	/**
	 * Rotates the indicator, these indicators are objectives
	 */
	private void RotateIndicator(Vector2 target, Texture indicatorTexture){
		// The rectangle is centred on the target and scaled by objectivesIndicatorSizeFactor; the
		// pivot is its centre, so the texture spins in place.
		rect = new Rect(target.x - (indicatorsWidth*objectivesIndicatorSizeFactor)*0.5f, target.y - (indicatorsHeight*objectivesIndicatorSizeFactor)*0.5f, indicatorsWidth*objectivesIndicatorSizeFactor, indicatorsHeight*objectivesIndicatorSizeFactor);
		pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
		
		// RotateAroundPivot changes GUI.matrix for every later GUI call, so the matrix is saved
		// here and restored after drawing; otherwise every indicator drawn afterwards would be
		// rotated too.
		matrixBackup = GUI.matrix;
		// The angle is animationCounter times 10 degrees, which is 80 degrees per real second at
		// the default speed of 8.
		GUIUtility.RotateAroundPivot(animationCounter*10.0f, pivot);
		GUI.DrawTexture(rect, indicatorTexture);
		GUI.matrix = matrixBackup;
	}
	
	/**
	 * Draws beat indicator, these indicators are prisioners
	 */
	private void BeatIndicator(Vector2 target, Texture indicatorTexture){
		// Both width and height are scaled by 1 + 0.1·sin(animationCounter), a factor between 0.9
		// and 1.1. Half of the scaled size is subtracted from the target, so a 54-pixel indicator
		// pulses between about 48.6 and 59.4 pixels around the same centre.
		GUI.DrawTexture(new Rect(target.x - (indicatorsWidth*(1+Mathf.Sin(animationCounter)*.1f))*0.5f, target.y - (indicatorsHeight*(1+Mathf.Sin(animationCounter)*.1f))*0.5f, (indicatorsWidth*(1+Mathf.Sin(animationCounter)*.1f)), (indicatorsHeight*(1+Mathf.Sin(animationCounter)*.1f))), indicatorTexture);
	}
	
	/**
	 * Draw indicator
	 */
	private void ShowStaticIndicator(Vector2 target, Texture indicatorTexture){
		// The rectangle is centred on the target point at the base indicator size, with no
		// animation.
		rect = new Rect(target.x - indicatorsWidth*0.5f, target.y - indicatorsHeight*0.5f, indicatorsWidth, indicatorsHeight);
		GUI.DrawTexture(rect, indicatorTexture);
	}
	
	/// <summary>
	/// Sets the screen rectangle of the map, then takes a fresh snapshot of every position. It must
	/// be called before anything is drawn, because OnGUI does nothing until isActive and
	/// isMapActive are both true.
	/// </summary>
	public void ActivateMap(float xOffset, float yOffset, float width, float height){
		isPause = false;
		
		this.mapXOffset = xOffset;
		this.mapYOffset = yOffset;
		this.mapWidth = width;
		this.mapHeight = height;
		this.isActive = true;
		this.isMapActive = true;
		SetSoldiersAndObjectivesPositionsInMap();
	}
	
	public void PauseMapIndicators(){
		// Pausing is ignored while the map is inactive, so a pause request made before ActivateMap
		// has no effect; ActivateMap clears any pause anyway.
		if(isActive){
			isPause = true;
		}
	}
	
	public void SetMapActive(){
		this.isMapActive = true;
	}
	
	public void SetMapInactive(){
		this.isMapActive = false;
	}
	
	public void UnpauseMapIndicators(){
		isPause = false;
	}
	
	/// <summary>
	/// This refresh is needed because the enemy, vehicle, building and collectable arrays are only
	/// filled when showAllEnemies is true at refresh time. There is no matching call to switch the
	/// layer off.
	/// </summary>
	public void SetShowAllEnemies(){
		showAllEnemies = true;
		
		SetSoldiersAndObjectivesPositionsInMap();
	}
	
	/// <summary>
	/// The stored positions are kept, but OnGUI stops drawing and Update stops advancing the
	/// animation counter.
	/// </summary>
	public void DeactivateMap(){
		this.isActive = false;
		this.isMapActive = false;
	}
	
	/**
	 * Gets the positions of the soldiers & the objectives on the map
	 */
	private void SetSoldiersAndObjectivesPositionsInMap(){
		// The soldier point falls back in order: the group centre from CharacterSoldierGroup when
		// any Soldier-tagged object exists, then the SoldierStartPoint position, and otherwise the
		// indicator is hidden while Vector3.zero is still projected.
		Vector3 playerPosition = Vector3.zero;
		//Draw soldiers

		if(GameObject.FindGameObjectsWithTag("Soldier").Length > 0){
			drawSoldierIndicator = true;
			playerPosition = CharacterSoldierGroup.GetSoldiersCenterPosition();
		}else{
			//Find start point
			GameObject startPoint = GameObject.FindGameObjectWithTag("SoldierStartPoint");
			if(startPoint != null){
				drawSoldierIndicator = true;
				playerPosition = startPoint.transform.position;
			}else{
				//Player is dead so we don't draw ourselves
				drawSoldierIndicator = false;
			}
		}
		soldiersPosition = GetPositionInMap(playerPosition);
		
		// In boot camp the end point comes from the LevelEnd object stored by FindGameObjects, but
		// only when the BootCamp component reports its landing zone as active; otherwise the
		// previous levelEndPosition stays.
		if (isBootCampLevel) {
			
			BootCamp levelEnd = GameObject.FindGameObjectWithTag ("LevelEnd").transform.GetComponent<BootCamp>();
			if (levelEnd != null && levelEnd.IsLandingZoneActive()) {
				levelEndPosition = GetPositionInMap (this.levelEnd.transform.position);
			}
		}
		
		// Without a LevelEndCheck no objective positions are computed, and only the LevelEnd
		// lookup is retried at the end.
		if(levelEndCheck != null){
			if(levelEndModes != null && levelEndModes.Length > 0){
				//Draw objectives
				if(levelEndCheck != null && levelEndCheck.IsLandingZoneActivated()){
					levelEndPosition = GetPositionInMap(levelEnd.transform.position);
				}
				
				//Setting positions for objectives
				primaryPositions = new Vector2[0];
				// primaryPositions has just been reset to an empty array, so each mode appends its
				// targets in mode order. Eliminate with 3 targets followed by DestroyBuildings
				// with 2 leaves 5 points.
				for(int i = 0; i < levelEndModes.Length; i++){
					switch(levelEndModes[i]){
					
					case PrimaryMissions.LevelEndModes.Eliminate:
						// ReturnNonNullGameObjects drops target references that compare equal to
						// null, including destroyed Unity objects, before their transforms are
						// read.
						GameObject[] eliminatesTargets = ReturnNonNullGameObjects(levelEndCheck.primaryInfantryTargets);
							
						AddPrimaryPositions(eliminatesTargets);
					break;
					
					case PrimaryMissions.LevelEndModes.Resque:
						// resquesPositions is rebuilt from scratch on every refresh, so rescued or
						// removed civilians no longer appear.
						GameObject[] resquesTargets = GameObject.FindGameObjectsWithTag("CivilianSoldier");
						
						resquesPositions = new Vector2[resquesTargets.Length];
						for(int j = 0; j < resquesPositions.Length; j++){
							resquesPositions[j] = GetPositionInMap(resquesTargets[j].transform.position);
						}
					break;
					
					case PrimaryMissions.LevelEndModes.Bodyguard:
						GameObject[] bodyguardsTarget = GameObject.FindGameObjectsWithTag("CivilianSoldier");
						Vector3 bodyguardPosition = new Vector3(0,0,0);
						// The bodyguard point is the mean of all CivilianSoldier positions; with
						// none found it stays at the world origin, which is still projected and
						// drawn.
						if(bodyguardsTarget.Length > 0){
							bodyguardPosition = bodyguardsTarget[0].transform.position;
							
							for(int j=1;j < bodyguardsTarget.Length;j++){
								bodyguardPosition += bodyguardsTarget[j].transform.position;
							}
							bodyguardPosition /= bodyguardsTarget.Length;
						}
						bodyguardsPosition = GetPositionInMap(bodyguardPosition);
					break;
					
					case PrimaryMissions.LevelEndModes.DestroyBuildings:
						GameObject[] destroyBuildingsTargets = ReturnNonNullGameObjects(levelEndCheck.primaryBuildingTargets);
						
						AddPrimaryPositions(destroyBuildingsTargets);
					break;

					case PrimaryMissions.LevelEndModes.DestroyAllEnemyBuildings:
						// This mode searches the scene by tag instead of using the target list in
						// LevelEndCheck, so every enemy destructible building counts.
						GameObject[] destroyAllEnemyBuildingsTargets = ReturnNonNullGameObjects(GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding"));
						
						AddPrimaryPositions(destroyAllEnemyBuildingsTargets);
					break;
					
					case PrimaryMissions.LevelEndModes.DestroyVehicles:
						GameObject[] destroyVehiclesTargets = ReturnNonNullGameObjects(levelEndCheck.primaryVehicleTargets);
						
						AddPrimaryPositions(destroyVehiclesTargets);
					break;
					
					case PrimaryMissions.LevelEndModes.DestroyAllEnemyVehicles:
					
						//We have to compile it
						//Primero ponemos todos los tanks
						GameObject[] vehiclesTargets1 = GameObject.FindGameObjectsWithTag("Tank");
						//Tecnicos
						GameObject[] vehiclesTargets2 = GameObject.FindGameObjectsWithTag("Technical");
						//MBT
						GameObject[] vehiclesTargets3 = GameObject.FindGameObjectsWithTag("MovingBarrack");
						//Aviones
						GameObject[] vehiclesTargets4 = GameObject.FindGameObjectsWithTag("Mig");
						
						//Ponemos todas las localizaciones en una array
						List<GameObject> newListAllVehicles = new List<GameObject>();
						// The four vehicle tags are merged in a fixed order (tanks, technicals,
						// moving barracks, migs) before null filtering, so their points are
						// appended in that order.
						newListAllVehicles.AddRange(vehiclesTargets1);
						newListAllVehicles.AddRange(vehiclesTargets2);
						newListAllVehicles.AddRange(vehiclesTargets3);
						newListAllVehicles.AddRange(vehiclesTargets4);
						
						GameObject[] destroyAllEnemyVehiclesTargets = ReturnNonNullGameObjects(newListAllVehicles.ToArray());
						
						AddPrimaryPositions(destroyAllEnemyVehiclesTargets);
					break;
				}
				}
				
				//Assigning positions to the cheat to show all enemies
				if(showAllEnemies){
					// Enemies are matched to Eliminate targets by map point, not by object: an
					// enemy whose projected point equals a primary point is treated as that
					// target.
					GameObject[] enemiesTargets = GameObject.FindGameObjectsWithTag("Enemy");
					
					enemyPositions = new Vector2[enemiesTargets.Length];
					for(int i=0;i < enemyPositions.Length;i++){
						enemyPositions[i] = GetPositionInMap(enemiesTargets[i].transform.position);
						
						//Remove Eliminate positions from the enemy positions
						for(int j = 0; j < levelEndModes.Length; j++){
							if(levelEndModes[j] == PrimaryMissions.LevelEndModes.Eliminate){
								//Check if that enemy is on the Eliminate positions
								for(int ii = 0; ii < primaryPositions.Length; ii++){
									if(primaryPositions[ii] == enemyPositions[i]){
										// The entry is moved to a far point instead of removed, so
										// the array keeps one slot per Enemy-tagged object and the
										// Eliminate target is not drawn twice.
										enemyPositions[i] = new Vector2(10000,10000);
									}
								}
							}
						}
					}
					
					// Seven collectable tags are counted first, so the combined array is sized
					// exactly before filling.
					GameObject[] cardTargets = GameObject.FindGameObjectsWithTag("Card");
					GameObject[] dogTagTargets = GameObject.FindGameObjectsWithTag("DogTag");
					GameObject[] wmdTargets = GameObject.FindGameObjectsWithTag("WMD");
					GameObject[] intelTargets = GameObject.FindGameObjectsWithTag("Intel");
					GameObject[] murphyTargets = GameObject.FindGameObjectsWithTag("MurphyCombatQuote");
					GameObject[] otherCollectableTargets = GameObject.FindGameObjectsWithTag("OtherCollectable");
					GameObject[] dropIntelTargets = GameObject.FindGameObjectsWithTag("DropIntel");
					
					collectablesPositions = new Vector2[cardTargets.Length + dogTagTargets.Length + wmdTargets.Length + intelTargets.Length + murphyTargets.Length + otherCollectableTargets.Length + dropIntelTargets.Length];
					
					// arraysIndex runs across all seven loops in order (cards, dog tags, WMD,
					// intel, quotes, other, drop intel) and ends equal to the array length.
					int arraysIndex = 0;
					
					for(int i=0;i < cardTargets.Length;i++){
						collectablesPositions[arraysIndex] = GetPositionInMap(cardTargets[i].transform.position);
						arraysIndex++;
					}
					for(int i=0;i < dogTagTargets.Length;i++){
						collectablesPositions[arraysIndex] = GetPositionInMap(dogTagTargets[i].transform.position);
						arraysIndex++;
					}
					for(int i=0;i < wmdTargets.Length;i++){
						collectablesPositions[arraysIndex] = GetPositionInMap(wmdTargets[i].transform.position);
						arraysIndex++;
					}
					for(int i=0;i < intelTargets.Length;i++){
						collectablesPositions[arraysIndex] = GetPositionInMap(intelTargets[i].transform.position);
						arraysIndex++;
					}
					for(int i=0;i < murphyTargets.Length;i++){
						collectablesPositions[arraysIndex] = GetPositionInMap(murphyTargets[i].transform.position);
						arraysIndex++;
					}
					for(int i=0;i < otherCollectableTargets.Length;i++){
						collectablesPositions[arraysIndex] = GetPositionInMap(otherCollectableTargets[i].transform.position);
						arraysIndex++;
					}
					for(int i=0;i < dropIntelTargets.Length;i++){
						collectablesPositions[arraysIndex] = GetPositionInMap(dropIntelTargets[i].transform.position);
						arraysIndex++;
					}
					
					//We setup the vehicles to show
					showEnemyVehiclesInShowAllEnemies = true;
					// A DestroyAllEnemyVehicles mode hides the whole vehicle layer, whatever other
					// modes appear; DestroyVehicles alone only hides the vehicles whose points
					// match primary targets.
					bool destroyVehicles = false;
					for(int i=0;i< levelEndModes.Length;i++){
						if(levelEndModes[i] == PrimaryMissions.LevelEndModes.DestroyAllEnemyVehicles){
							//If there is destroy all, we dont show any
							showEnemyVehiclesInShowAllEnemies = false;
						}else if(levelEndModes[i] == PrimaryMissions.LevelEndModes.DestroyVehicles){
							destroyVehicles = true;
						}
					}
					if(showEnemyVehiclesInShowAllEnemies){
						GameObject[] tankTargets = GameObject.FindGameObjectsWithTag("Tank");
						tankPositions = new Vector2[tankTargets.Length];
						for(int i=0;i < tankPositions.Length;i++){
							Vector2 temp = GetPositionInMap(tankTargets[i].transform.position);
							
							//If is the destroy vehicle objective doesnt show
							bool dontShow = false;
							// Matching uses Vector2 equality on projected points, so any vehicle
							// that lands on the same map point as a primary target is hidden, even
							// if it is not that target.
							if(destroyVehicles){
								for(int j=0;j< primaryPositions.Length;j++){
									if(primaryPositions[j] == temp){
										dontShow = true;
									}
								}
							}
							
							// Hidden vehicles keep their slot at the far point, as enemies do.
							if(dontShow){
								tankPositions[i] = new Vector2(10000.0f, 10000.0f);
							}else{
								tankPositions[i] = temp;
							}
						}
						GameObject[] technicalTargets = GameObject.FindGameObjectsWithTag("Technical");
						technicalPositions = new Vector2[technicalTargets.Length];
						for(int i=0;i < technicalPositions.Length;i++){
							Vector2 temp = GetPositionInMap(technicalTargets[i].transform.position);
							
							//If is the destroy vehicle objective doesnt show
							bool dontShow = false;
							if(destroyVehicles){
								for(int j=0;j< primaryPositions.Length;j++){
									if(primaryPositions[j] == temp){
										dontShow = true;
									}
								}
							}
							
							if(dontShow){
								technicalPositions[i] = new Vector2(10000.0f, 10000.0f);
							}else{
								technicalPositions[i] = temp;
							}
						}
						GameObject[] movingBarrackTargets = GameObject.FindGameObjectsWithTag("MovingBarrack");
						movingBarrackPositions = new Vector2[movingBarrackTargets.Length];
						for(int i=0;i < movingBarrackPositions.Length;i++){
							Vector2 temp = GetPositionInMap(movingBarrackTargets[i].transform.position);
							
							//If is the destroy vehicle objective doesnt show
							bool dontShow = false;
							if(destroyVehicles){
								for(int j=0;j< primaryPositions.Length;j++){
									if(primaryPositions[j] == temp){
										dontShow = true;
									}
								}
							}
							
							if(dontShow){
								movingBarrackPositions[i] = new Vector2(10000.0f, 10000.0f);
							}else{
								movingBarrackPositions[i] = temp;
							}
						}
						GameObject[] migTargets = GameObject.FindGameObjectsWithTag("Mig");
						migPositions = new Vector2[migTargets.Length];
						for(int i=0;i < migPositions.Length;i++){
							Vector2 temp = GetPositionInMap(migTargets[i].transform.position);
							
							//If is the destroy vehicle objective doesnt show
							bool dontShow = false;
							if(destroyVehicles){
								for(int j=0;j< primaryPositions.Length;j++){
									if(primaryPositions[j] == temp){
										dontShow = true;
									}
								}
							}
							
							if(dontShow){
								migPositions[i] = new Vector2(10000.0f, 10000.0f);
							}else{
								migPositions[i] = temp;
							}
						}
						
					}
					
					//We setup the buildings to show
					showEnemyBuildingsInShowAllEnemies = true;
					// The building layer follows the same rule as vehicles:
					// DestroyAllEnemyBuildings hides it entirely, and DestroyBuildings hides only
					// the buildings that share a point with a primary target.
					bool destroyBuildings = false;
					for(int i=0;i< levelEndModes.Length;i++){
						if(levelEndModes[i] == PrimaryMissions.LevelEndModes.DestroyAllEnemyBuildings){
							//If there is destroy all, we dont show any
							showEnemyBuildingsInShowAllEnemies = false;
						}else if(levelEndModes[i] == PrimaryMissions.LevelEndModes.DestroyBuildings){
							destroyBuildings = true;
						}
					}
					if(showEnemyBuildingsInShowAllEnemies){
						GameObject[] buildingTargets = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
						
						buildingPositions = new Vector2[buildingTargets.Length];
						for(int i=0;i < buildingPositions.Length;i++){
							
							// Without a DestroyBuildings mode there is nothing to compare against,
							// so every building is projected directly.
							if(destroyBuildings){
								//If is the destroy building objective doesnt show
								Vector2 temp = GetPositionInMap(buildingTargets[i].transform.position);
								
								bool dontShow = false;
								for(int j=0;j< primaryPositions.Length;j++){
									if(primaryPositions[j] == temp){
										dontShow = true;
									}
								}
								
								if(dontShow){
									buildingPositions[i] = new Vector2(10000.0f, 10000.0f);
								}else{
									buildingPositions[i] = temp;
								}
							}else{
								buildingPositions[i] = GetPositionInMap(buildingTargets[i].transform.position);
							}
						}
					}
					
				}
			}	
		}else{
			// The retry lets a LevelEnd object that appears after Start be picked up, so
			// objectives are computed on the next refresh.
			FindGameObjects();
		}
	}

	/// <summary>
	/// This reports isActive only; it stays true while paused or after SetMapInactive, until
	/// DeactivateMap.
	/// </summary>
	public bool IsMenuShowing() {
		return this.isActive;
	}
	
	/**
	 * Adds the map positions of the targets to the objectives of the other primary modes
	 */
	private void AddPrimaryPositions(GameObject[] targets){
		// The existing points are kept and the array grows by the number of new targets; the new
		// points are written after them.
		int offset = primaryPositions.Length;
		Array.Resize(ref primaryPositions, offset + targets.Length);
		for(int j = 0; j < targets.Length; j++){
			primaryPositions[offset + j] = GetPositionInMap(targets[j].transform.position);
		}
	}
	
	/**
	 * We get the position in the map, that is affected by the target transform position
	 */
	private Vector2 GetPositionInMap(Vector3 targetPosition){
		// Without a collider there is no map extent, and every target maps to (0,0) regardless of
		// the map offsets.
		Vector2 pos = new Vector2(0,0);
		if(collider != null){
			float xSteps,zSteps;
			// Targets outside the map are clamped 2% inside the edge, so their indicators stay on
			// the map border instead of running off it.
			float container = 0.02f;
			// x grows with world x from the transform position. For a 200-unit-wide collider, a
			// 400-pixel map and an x offset of 50, a target 50 units to the right gives 50 + 50·2
			// = 150. A target 300 units to the right clamps to 196, giving 442, and a target to
			// the left gives 4, so 58.
			if(targetPosition.x > myTransform.position.x){
				xSteps = targetPosition.x - myTransform.position.x;
				if(xSteps > collider.bounds.size.x){
					xSteps = collider.bounds.size.x - (collider.bounds.size.x*container);
				}
			}else{
				xSteps = 0f + (collider.bounds.size.x*container);
			}

			// z is measured downward from the transform, so targets south of the origin move down
			// the map; targets north of it are pinned 2% below the top edge.
			if(targetPosition.z > myTransform.position.z){
				zSteps = 0f + (collider.bounds.size.z*container);
			}else{
				zSteps = myTransform.position.z - targetPosition.z;
				if(zSteps > collider.bounds.size.z){
					zSteps = collider.bounds.size.z - (collider.bounds.size.z*container);
				}
			}
			
			// Each axis scales by map pixels per world unit, so the map rectangle and the collider
			// footprint can have different aspect ratios.
			pos.x = mapXOffset + xSteps*(mapWidth/collider.bounds.size.x);
			pos.y = mapYOffset + zSteps*(mapHeight/collider.bounds.size.z);
		}
		return pos;
	}
	
	/**
	 * Convert the target position to a grid position 
	 */
	public string PositionToGridString(Vector3 myPosition){
		// The result is a column letter and a row digit such as "c : 3"; it is empty without a
		// collider, and a part is left out when the position falls outside that axis's range.
		string ret = string.Empty;
		if(collider != null){
			// Each axis is split into four equal cells, so there are four columns and four rows.
			int numberOfSteps = 4;
			float incrementX = (collider.bounds.size.x/numberOfSteps);
			float incrementZ = (collider.bounds.size.z/numberOfSteps);
			
			int index = 1;
			// Columns run from 'a' eastward. For a 100-unit width and an origin x of 0, cells are
			// 25 units wide, and x = 60 fails the first two cells and matches the third, so the
			// letter is 'c'.
			char myLetter = 'a';
			for(float i=0.0f;i < numberOfSteps*incrementX;i += incrementX){
				float realPosition = myTransform.position.x;
				// Both comparisons are strict, so a position exactly on a cell edge matches no
				// cell and adds no letter for that axis.
				if(myPosition.x > i+realPosition && myPosition.x < i+incrementX+realPosition){
					ret += myLetter;
					break;
				}
				index++;
				myLetter++;
			}
			
			index = 1;
			// Rows count down from '4', starting at the bottom edge (origin z minus depth). With
			// an origin z of 100 and a depth of 100, z = 30 falls in the second cell, so the row
			// is '3'.
			myLetter = '4';
			for(float i=0.0f;i < numberOfSteps*incrementZ;i += incrementZ){
				float realPosition = myTransform.position.z - collider.bounds.size.z;
				if(myPosition.z > i+realPosition && myPosition.z < i+incrementZ+realPosition){
					ret += " : " + myLetter;
					break;
				}
				index++;
				myLetter--;
			}
		}
		return ret;
	}
	
	/**
	 * Remove from this array null positions
	 */
	private GameObject[] ReturnNonNullGameObjects(GameObject[] arr){
		// Order is preserved and only entries that compare equal to null are dropped; an empty
		// input gives an empty array.
		List<GameObject> myList = new List<GameObject>();
		for(int i=0;i < arr.Length;i++){
			if(arr[i] != null){
				myList.Add(arr[i]);
			}
		}
		return myList.ToArray();
	}
	
	/**
	 * Count all non null positions in a array position
	 */
	private int CountNonNulls(GameObject[] arr){
		// Counts entries that compare unequal to null, using the same test as
		// ReturnNonNullGameObjects.
		int count = 0;
		for(int i=0;i < arr.Length;i++){
			if(arr[i] != null){
				count++;
			}
		}
		return count;
	}
}
