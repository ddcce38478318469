/// <summary>
/// Holds only the nested Rank record of one ranking entry.
/// </summary>
public class RankingManager {
	public class RankList {
		[System.Serializable]
		public class Rank{
			public string countryCode;
			public int point;
			public string userName;
			public string insertTime;
		}
	}
}
