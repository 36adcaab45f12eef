using UnityEngine;

public static class CrystalBindings {
	
	public static void InitCrystalUI()
	{
		Debug.Log(" [[[[[[[[[[[[[[[[[[[ activate Crystal");
		#if UNITY_IPHONE
		CrystalUIBindings.InitCrystalUI();
		#endif
	}
	
	public static void ActivateCrystalUI()
	{
		Debug.Log("[[[[[[[[[[[[[[[[[[[ activate Crystal");
		#if UNITY_IPHONE
		CrystalUIBindings.ActivateCrystalUI();
		#endif
	}
	
	public static void DeactiveCrystalUI()
	{
		Debug.Log("[[[[[[[[[[[[[[[[[[[ DE-activate Crystal");
		#if UNITY_IPHONE
		CrystalUIBindings.DeactiveCrystalUI();
		#endif
	}
	
	public static bool IsCrystalUIActive()
	{
		#if UNITY_IPHONE		
			return CrystalUIBindings.IsCrystalUIActive();
		#else
			return false;
		#endif
	}
	
	public static void CloseCrystalSession()
	{
		#if UNITY_IPHONE
		CrystalUIBindings.CloseCrystalSession();
		#endif
	}
}
