/// <summary>
/// Static storage for the selected stage number, read through WorldManager.
/// </summary>
public static class StageData {
	public static int stageNumber;
}
