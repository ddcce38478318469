public static class WorldManager {
	public enum Mode{
		Normal,
		Difficult,
	}

	public static Mode worldMode = Mode.Normal;

	// -1 until StageSelectManager picks the world to show
	private static int worldNumber = -1;

	public static void SetStageNumber(int number){
		StageData.stageNumber = number;
	}

	public static int GetStageNumber(){
		return StageData.stageNumber;
	}

	// Stages with a star record in the current mode
	public static int GetStarsCount(){
		if(worldMode == Mode.Difficult){
			return SaveData.instance.stageStarsData.difficult.Count;
		}
		return SaveData.instance.data.stageStars.Count;
	}

	public static int GetStageTotal(){
		return StageSelectManager.stageIconTotal;
	}

	public static int GetWorldNumber(){
		return worldNumber;
	}

	public static void SetWorldNumber(int number){
		worldNumber = number;
	}
}
