/*
 * Loads arena reward segments from the ArenaReward JSON resource into a lazily created singleton,
 * then uses them to generate random arena opponents. RandomArenaPlayer picks opponent rankings
 * from the player's own ranking, and GetScore and GetSegment turn each ranking into a score and a
 * car quality from the segment holding it. PlayerData.ArenaRanking is compared with
 * PlayerData.SALT added, and the math in between runs on unsalted values.
 */
using UnityEngine;
using LitJson;

public class ArenaManager
{
	private static ArenaManager _Instance;
	public static ArenaManager Instance{
		get{
			if(_Instance == null){
				_Instance = new ArenaManager();
			}
			return _Instance;
		}
	}

	public ArenaData[] ArenaDatas;
	private ArenaManager(){
		ReadData();
	}

	private void ReadData ()
	{
		JsonData arenaRewardJson = JsonMapper.ToObject<JsonData>(Resources.Load<TextAsset>("Data_EN/ArenaReward").text);
		JsonData ArenaListData = arenaRewardJson["ArenaReward"];
		ArenaDatas = new ArenaData[ArenaListData.Count];
		for(int i = 0;i<ArenaListData.Count;++i ){
			ArenaData AD = new ArenaData();
            AD.StartRanking = (int)ArenaListData[i]["StartRanking"];
			AD.EndRanking = (int)ArenaListData[i]["EndRanking"];
			AD.NeedCarQuality = (int)ArenaListData[i]["NeedCarQuality"];
			AD.LowestScore = (int)ArenaListData[i]["LowestScore"];
			AD.HighestScore = (int)ArenaListData[i]["HighestScore"];
			JsonData RewardData = ArenaListData[i]["RewardList"];
			// RewardList stays null unless the entry is a non-empty array; each element is kept as
			// its JSON text.
			if(RewardData.IsArray && RewardData.Count > 0){
				AD.RewardList = new string[RewardData.Count];
				for(int j=0;j<RewardData.Count;j++){
					AD.RewardList[j] = RewardData[j].ToJson();
				}
			}
			ArenaDatas[i] = AD;
		}
	}

	public class ArenaData{
		public int StartRanking;
		public int EndRanking;
		public int NeedCarQuality;//需要车辆品质才能打出来的分数
		public int LowestScore;//最低分数
		public int HighestScore;//最高分数
		public string[] RewardList;//对于小于该名次的随机奖励，服务器随机出对应的奖励，随机出来就行奖励，这里存的进度字符串
	}

	public ArenaPlayer[] RandomArenaPlayer(int playerNum = GameConfig.ARENA_PLAYERS_NUM){
		ArenaPlayer[] list = new ArenaPlayer[playerNum];
		string[] FirstName,LastName,FullName;
		JsonData NameData = JsonMapper.ToObject<JsonData>(Resources.Load<TextAsset>("Data_EN/" + "NameData").text);
		FirstName = JsonMapper.ToObject<string[]>(NameData["FirstName"].ToJson());
		LastName = JsonMapper.ToObject<string[]>(NameData["LastName"].ToJson());
		FullName = JsonMapper.ToObject<string[]>(NameData["FullName"].ToJson());
		string[] names = new string[playerNum];
		for(int i=0;i<playerNum;i++){
			// Names are drawn with replacement, so two opponents can share a name.
			names[i] = FullName[UnityEngine.Random.Range(0,FullName.Length)];
		}
		int[] ranking = new int[playerNum];
		if(PlayerData.ArenaRanking > PlayerData.SALT){
			if(PlayerData.ArenaRanking < 9538){
				// When the rank is within the first playerNum places, opponents take ranks 1 to
				// playerNum, and the slot equal to the player's own rank becomes playerNum + 1.
				// With playerNum 3 and rank 2 the result is {1, 4, 3}.
				if(PlayerData.ArenaRanking <= PlayerData.SALT + playerNum){
					//排名小于玩家数量
					for(int i=1;i<=playerNum;i++){
						ranking[i - 1] = (PlayerData.ArenaRanking == PlayerData.SALT + i) ? playerNum + 1 : i;
					}
				}else{
					//生成一个大于玩家排名，小于playerNum个的队列，由大到小插入ranking
					System.Collections.Generic.List<int> SortList = new System.Collections.Generic.List<int>();
					//生成玩家排名前面至少playerNum个玩家的排名
					for(int i=1;i<PlayerData.ArenaRanking-PlayerData.SALT;i++){
						// SortList holds every rank above the player's, 1 to rank - 1. Here the
						// rank exceeds playerNum, so the list has at least playerNum entries, and
						// removing each pick keeps the opponents distinct.
						SortList.Add(i);
					}
					int index = 0;
					for(int i=0;i<playerNum;i++){
						index = Random.Range(0,SortList.Count);
						ranking[i] = SortList[index];
						SortList.RemoveAt(index);
					}
				}
			}else{
				// Integer Random.Range excludes its upper bound, so the step divisor is 3, 4 or 5.
				ranking = GetRanking(playerNum,PlayerData.ArenaRanking - PlayerData.SALT,Random.Range(3,6));
			}
		}else{
			// With ArenaRanking at or below SALT, opponents descend from the last segment's
			// EndRanking with divisor 3.
			ranking = GetRanking(playerNum,ArenaDatas[ArenaDatas.Length - 1].EndRanking,3);
		}

		for(int i=0;i<playerNum;i++){
			// Every value handed to ArenaPlayer has PlayerData.SALT added, the same amount subtracted from
			// ArenaRanking above.
			list[i] = new ArenaPlayer(names[i],ranking[i] + PlayerData.SALT,GetScore(ranking[i]) + PlayerData.SALT,ArenaDatas[GetSegment(ranking[i])].NeedCarQuality + PlayerData.SALT
			                          ,Random.Range(1,8) + PlayerData.SALT
			                          );
		}
		return list;	
	}

	private int GetScore(int ranking){
		int SegmentIndex = GetSegment(ranking);

		int GradeScore = (ArenaDatas[SegmentIndex].HighestScore - ArenaDatas[SegmentIndex].LowestScore) / ( ArenaDatas[SegmentIndex].EndRanking - ArenaDatas[SegmentIndex].StartRanking );

		// Example: with StartRanking 1, EndRanking 11, LowestScore 1000 and HighestScore 2000,
		// GradeScore is 100. Ranking 6 then yields 2000 - (500 - r + 50) = 1450 + r, with r from 0
		// to 99.
		return ArenaDatas[SegmentIndex].HighestScore - ((ranking - ArenaDatas[SegmentIndex].StartRanking) * GradeScore - Random.Range(0,GradeScore) + GradeScore/2);
	}

	/// <summary>
	/// Returns the first row in file order whose EndRanking is at least ranking; rankings below 1,
	/// or past every row, map to the last row.
	/// </summary>
	public int GetSegment(int ranking){
		if(ranking < 1){
			return ArenaDatas.Length - 1;
		}
		for(int i=0;i<ArenaDatas.Length;i++){
			if(ranking <= ArenaDatas[i].EndRanking){
				return i;
			}
		}
		return ArenaDatas.Length - 1;
	}

	/// <summary>
	/// Builds descending ranks below ranking, each step a random 1 to RandomMaxNum - 1, so
	/// StartRanking 100, EndRanking 400 and randomSegment 3 give steps of 1 to 99. A rank that
	/// drops below the segment's StartRanking is redrawn from the previous segment with half the
	/// step, and a result under 1 becomes one below the previous rank.
	/// </summary>
	private int[] GetRanking(int playerNum,int ranking,int randomSegment){
		int[] result = new int[playerNum];
		int SegmentIndex = GetSegment(ranking);
		int RandomMaxNum = (ArenaDatas[SegmentIndex].EndRanking - ArenaDatas[SegmentIndex].StartRanking) / randomSegment;
		result[0] = ranking - Random.Range(1,RandomMaxNum);
		for(int i=1;i<playerNum;i++){
			result[i] = result[i - 1] - Random.Range(1,RandomMaxNum);
			if(result[i] < ArenaDatas[SegmentIndex].StartRanking){
				SegmentIndex--;
				RandomMaxNum = (ArenaDatas[SegmentIndex].EndRanking - ArenaDatas[SegmentIndex].StartRanking)/ randomSegment/2;
				result[i] = result[i - 1] - Random.Range(1,RandomMaxNum);
				if(result[i] < 1){
					result[i] = result[i - 1] - 1;
				}
			}
		}
		return result;
	}
}

public class ArenaPlayer{
	public string Name;
	public int Ranking;
	public int Score;
	public int NeedCarQuality;
	public int AvatarId;
	public ArenaPlayer(string name,int ranking,int score,int needcarquality,int avatarid){
		Name = name;
		Ranking = ranking;
		Score = score;
		NeedCarQuality = needcarquality;
		AvatarId = avatarid;
	}
}
