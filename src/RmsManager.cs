using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Keeps the user's progress, and saves any serializable record to its own file under
/// Application.persistentDataPath.
/// </summary>
public class RmsManager : MonoBehaviour {

	[System.Serializable]
	public class UserData
	{
		public bool isGameLaunched;
		public bool isFirstInningUnlocked;
		public int opponentsUnlocked = 4;
		public int userPlayableScore = 20;
		// 10 - userPlayableScore/10, as GameManager recomputes it after each win.
		public int userBattingPlace = 8;
	};

	public UserData userGameData;
	string rmsFileName = "user_game_data";

	/// <summary>
	/// With no save file, the defaults of a first start.
	/// </summary>
	public void loadUserGameData()
	{
		userGameData = (UserData)loadUserGameData(rmsFileName);
		if(userGameData == null)
		{
			userGameData = new UserData();
		}
	}

	public void SaveData()
	{
		SaveData(rmsFileName, userGameData);
	}

	public static void SaveData(string fileName, object data)
	{
		using(FileStream file = File.Create(Path.Combine(Application.persistentDataPath, fileName)))
		{
			new BinaryFormatter().Serialize(file, data);
		}
	}

	/// <summary>
	/// Returns null when there is no save file.
	/// </summary>
	public static object loadUserGameData(string fileName)
	{
		string path = Path.Combine(Application.persistentDataPath, fileName);
		if(!File.Exists(path))
		{
			return null;
		}
		using(FileStream file = File.OpenRead(path))
		{
			return new BinaryFormatter().Deserialize(file);
		}
	}
}
