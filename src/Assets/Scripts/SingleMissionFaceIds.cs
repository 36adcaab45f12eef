public static class SingleMissionFaceIds
{
	public static void ResetSingleMissionFaceIds()
	{
		GameSettings.faceIdCurrent = 1;
	}
}
