/*
 * Maps each popup kind to a resource path and instantiates that prefab on request. CreatePopup
 * looks up the PackageFrame for the requested type, and the frame loads and places the prefab. A
 * load failure or an empty path is logged and turns into a null return rather than an exception.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackageManager : MonoBehaviour {

	public enum PackageType{
		Fuli,
		NewYear,
		Rookie,
		SpecialPresent,
		SuperProp,
		UnlockSpecial,
		Value,
		VIP,
		GalnovoGet,
		WeaponsGift,
		WeaponsRocket,
		SpecialistTuisongFlarm,
		SpecialistTuisongGelin,
	}

	/// <summary>
	/// Each of the thirteen PackageType members has an entry, so the indexer in CreatePopup does
	/// not throw for any current member.
	/// </summary>
	private static Dictionary<PackageType, PackageFrame> packageItem = new Dictionary<PackageType, PackageFrame> () 
		{ 
			{ PackageType.Fuli, new PackageFrame ("Recommend/FuliPrefab") },
			{ PackageType.NewYear, new PackageFrame ("Recommend/NewYearPrefab")},
			{ PackageType.Rookie, new PackageFrame ("Recommend/RookiePrefab")},
			{ PackageType.SpecialPresent, new PackageFrame ("Recommend/SpecialPresentPrefab")},
			{ PackageType.SuperProp, new PackageFrame ("Recommend/SuperPropPrefab")},
			{ PackageType.UnlockSpecial, new PackageFrame ("Recommend/UnlockSpecialPrefab")},
			{ PackageType.Value, new PackageFrame ("Recommend/ValuePrefab")},
			{ PackageType.VIP, new PackageFrame ("Recommend/VIPPrefab")},
			{ PackageType.GalnovoGet, new PackageFrame ("GalnovoGetPrefab")},
			{ PackageType.WeaponsGift, new PackageFrame ("WeaponsGiftPrefab")},
			{ PackageType.WeaponsRocket, new PackageFrame ("WeaponsRocketPrefab")},
			{ PackageType.SpecialistTuisongFlarm, new PackageFrame ("Specialist/SpecialistTuisongFlarm")},
			{ PackageType.SpecialistTuisongGelin, new PackageFrame ("Specialist/SpecialistTuisongGelin")},
			
			};

	public static GameObject CreatePopup( PackageType type){

		// Callers must check for null, because GetPrefab returns null on failure.
		GameObject _popup = packageItem[type].GetPrefab();
		return _popup ;
	}

	public class PackageFrame
	{
		string  path = string.Empty;
		public PackageFrame(string _path)
		{
			path = _path;
		}

		/// <summary>
		/// Instantiate can be called unqualified because this class is nested inside a
		/// MonoBehaviour and the call resolves to the static Object.Instantiate.
		/// </summary>
		public GameObject GetPrefab(){
			if(!string.IsNullOrEmpty(path))
			{
				try{
					// If Resources.Load returns null for a bad path, Instantiate throws, and the
					// catch below logs the path and returns null.
					GameObject _obj = (GameObject)Instantiate(Resources.Load(path));
					// The popup is placed 30 units along z from the position of the camera
					// returned by CameraSelector.GetOrtho().
					_obj.transform.position = CameraSelector.GetOrtho().transform.position + new Vector3(0f,0f,30f);
					return _obj;
				}
				catch{
					Debug.LogError ("礼包推送加载失败 Resources.Load( "+ path);
					return null;
				}
			}
			else{
				// Reached when the frame was built with a null or empty path.
				Debug.LogError ("礼包推送 路径为空");
				return null;
			}
		}

	}
}
