/*
 * Keeps the game's saved state in static fields and moves it between PlayerPrefs, as JSON under
 * fixed keys, and GM.Instance.user. LoadPrefab restores the save or creates one, then loads the
 * three category libraries and the achievement list, so it must run before any save or check.
 * Library counters track how often each item was seen. CheckLyb and CheckAch turn those counters
 * and the user's totals into achievement ids, and AddAch records each id once, saves it and queues
 * it in GM.Instance.listAch.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Analytics;

public static class Data
{
	public static DataSave dataSave;
	public static Dict libraryTanks;
	public static Dict libraryPlanes;
	public static Dict libraryShips;
    public static LybAch lybAchTanksMax;
    public static Ach achievements;
    public static Ranks ranks;

    /// <summary>
    /// Counts tanks by type and by country over GM.Instance.levelsTanks. Totals start at index 1,
    /// covering three type labels and eight country labels; index 0 stays 0, and labels not listed
    /// are not counted. CheckLyb compares the player's counts with these totals.
    /// </summary>
    public static void MaxTanks()
    {
        lybAchTanksMax = new LybAch();
        for (int i = 0; i < GM.Instance.levelsTanks.num.Count; i++)
        {
            switch (GM.Instance.levelsTanks.type[i])
            {
                case "легкий":
                    lybAchTanksMax.type[1]++;
                    break;
                case "средний":
                    lybAchTanksMax.type[2]++;
                    break;
                case "тяжелый":
                    lybAchTanksMax.type[3]++;
                    break;
            }
            switch (GM.Instance.levelsTanks.country[i])
            {
                case "СССР":
                    lybAchTanksMax.country[1]++;
                    break;
                case "США":
                    lybAchTanksMax.country[2]++;
                    break;
                case "Япония":
                    lybAchTanksMax.country[3]++;
                    break;
                case "Германия":
                    lybAchTanksMax.country[4]++;
                    break;
                case "Франция":
                    lybAchTanksMax.country[5]++;
                    break;
                case "Великобритания":
                    lybAchTanksMax.country[6]++;
                    break;
                case "Китай":
                    lybAchTanksMax.country[7]++;
                    break;
                case "Чехословакия":
                    lybAchTanksMax.country[8]++;
                    break;
            }
        }
    }

    public static void CheckLyb()
    {
        // The totals are computed on the first check and then reused.
        if (lybAchTanksMax == null) MaxTanks();

        LybAch lybAchTanks = new LybAch();
        int numTanks = 0;
        for (int i = 0; i < libraryTanks.key.Count; i++)
        {
            // Only tanks seen at least 50 times count. Keys are 1-based, so key 1 reads
            // levelsTanks entry 0.
            if (libraryTanks.value[i] >= 50)
            {
                numTanks++;
                switch (GM.Instance.levelsTanks.type[libraryTanks.key[i]-1])
                {
                    case "легкий":
                        lybAchTanks.type[1]++;
                        break;
                    case "средний":
                        lybAchTanks.type[2]++;
                        break;
                    case "тяжелый":
                        lybAchTanks.type[3]++;
                        break;
                }
                switch (GM.Instance.levelsTanks.country[libraryTanks.key[i]-1])
                {
                    case "СССР":
                        lybAchTanks.country[1]++;
                        break;
                    case "США":
                        lybAchTanks.country[2]++;
                        break;
                    case "Япония":
                        lybAchTanks.country[3]++;
                        break;
                    case "Германия":
                        lybAchTanks.country[4]++;
                        break;
                    case "Франция":
                        lybAchTanks.country[5]++;
                        break;
                    case "Великобритания":
                        lybAchTanks.country[6]++;
                        break;
                    case "Китай":
                        lybAchTanks.country[7]++;
                        break;
                    case "Чехословакия":
                        lybAchTanks.country[8]++;
                        break;
                }
            }
        }
        // A group with no tanks in the level data has a total of 0, so 0 >= 0 grants its
        // achievement at once.
        if (lybAchTanks.type[1] >= lybAchTanksMax.type[1]) AddAch(23);
        if (lybAchTanks.type[2] >= lybAchTanksMax.type[2]) AddAch(24);
        if (lybAchTanks.type[3] >= lybAchTanksMax.type[3]) AddAch(25);
        if (lybAchTanks.country[1] >= lybAchTanksMax.country[1]) AddAch(26);
        if (lybAchTanks.country[2] >= lybAchTanksMax.country[2]) AddAch(27);
        if (lybAchTanks.country[3] >= lybAchTanksMax.country[3]) AddAch(28);
        if (lybAchTanks.country[4] >= lybAchTanksMax.country[4]) AddAch(29);
        if (lybAchTanks.country[5] >= lybAchTanksMax.country[5]) AddAch(30);
        if (lybAchTanks.country[6] >= lybAchTanksMax.country[6]) AddAch(31);
        if (lybAchTanks.country[7] >= lybAchTanksMax.country[7]) AddAch(32);
        if (lybAchTanks.country[8] >= lybAchTanksMax.country[8]) AddAch(33);
        if (numTanks >= GM.Instance.levelsTanks.num.Count) AddAch(34);

        int numPlanes = GM.Instance.levelsPlanes.num.Count;
        int numShips = GM.Instance.levelsShips.num.Count;
        int numLybPlanes = libraryPlanes.key.Count;
        int numLybShips = libraryShips.key.Count;
        // Planes and ships use no threshold. The achievement comes when the number of library keys
        // equals the number of levels, whatever each count is.
        if (numLybPlanes == numPlanes) AddAch(35);
        if (numLybShips == numShips) AddAch(36);
    }

    public static void CheckAch(int numCell, int dopInfo = 0)
    {
        // numCell picks the kind of event; only case 2 reads dopInfo.
        switch (numCell)
        {
            case 1:
                // Every star tier passed is granted, also when one gain passes several.
                if (GM.Instance.user.allStars > 100000) AddAch(5);
                if (GM.Instance.user.allStars > 20000) AddAch(4);
                if (GM.Instance.user.allStars > 5000) AddAch(3);
                if (GM.Instance.user.allStars > 1000) AddAch(2);
                if (GM.Instance.user.allStars > 500) AddAch(1);
                break;
            case 2:
                // Only the exact values 1, 5 and 10 grant an achievement; any other value adds
                // nothing.
                if (dopInfo == 10) AddAch(8);
                else if (dopInfo == 5) AddAch(7);
                else if (dopInfo == 1) AddAch(6);
                break;
            case 3:
                // Unlike the star case, this chain grants only the highest tier reached on this
                // call. With 600 right answers only 10 is added, and 9 stays missing unless an
                // earlier call passed 100.
                if (GM.Instance.user.allRightAnswer > 1000) AddAch(11);
                else if (GM.Instance.user.allRightAnswer > 500) AddAch(10);
                else if (GM.Instance.user.allRightAnswer > 100) AddAch(9);
                break;
            case 4:
                AddAch(12);

                break;
            case 5:
                AddAch(13);
                break;
            case 6:
                AddAch(14);
                break;
            case 7:
                AddAch(15);
                break;
            case 8:
                AddAch(16);
                break;
            case 9:
                AddAch(17);
                break;
            case 10:
                // Uses the same highest-tier rule: 150 online wins add 19 only.
                if (GM.Instance.user.onlineWins > 1600) AddAch(22);
                else if (GM.Instance.user.onlineWins > 1000) AddAch(21);
                else if (GM.Instance.user.onlineWins > 500) AddAch(20);
                else if (GM.Instance.user.onlineWins > 100) AddAch(19);
                else if (GM.Instance.user.onlineWins > 20) AddAch(18);
                break;
        }
    }

    public static void AddAch(int id)
    {
        // The Contains check keeps each id at most once, both in the saved list and in listAch, so
        // repeated checks have no effect.
        if (achievements.key.Contains(id) == false)
        {
            Debug.Log("ADD ACH: " + id);
            achievements.key.Add(id);
            Debug.Log("c1: " + GM.Instance.listAch.Count);
            SaveAch();
            GM.Instance.listAch.Add(id);
        }
    }

    public static void AddToLibrary(int id)
    {
        // Counts one more sighting of id in Game.libraryT. A new id starts at 1 and a known one is
        // incremented. Reaching exactly 5 adds it to GM.Instance.listLyb, and since counts only
        // rise, that happens once per id.
        int numL = Game.libraryT.key.IndexOf(id);
        if (numL < 0)
        {
            Game.libraryT.key.Add(id);
            Game.libraryT.value.Add(1);
        }
        else
        {
            Game.libraryT.value[numL]++;

			if(Game.libraryT.value[numL]==5)
			{
				GM.Instance.listLyb.Add (id);
		    }
        }

		
		SaveLibrary ();
    }

    public static void LoadAch()
    {
        string str = PlayerPrefs.GetString("jsonAch");
        // GetString returns an empty string when the key is absent. The list is created so that
        // Contains in AddAch has something to query.
        if (str == string.Empty)
        {
            achievements = new Ach();
            achievements.key = new List<int>();
		}
		else
		{
			achievements = JsonUtility.FromJson<Ach>(str);
		}
    }

    public static void SaveAch()
    {
        string json = JsonUtility.ToJson(achievements);
        PlayerPrefs.SetString("jsonAch", json);
        PlayerPrefs.Save();
    }

    public static void LoadLibrary()
    {
		// Each category has its own key; changing a key string leaves existing saves unread.
		string str = PlayerPrefs.GetString("jsonLibraryTanks4");
		if(str == string.Empty)
		{
			libraryTanks = new Dict();
			libraryTanks.key = new List<int>();
			libraryTanks.value = new List<int>();
		}
		else
		{
			libraryTanks = JsonUtility.FromJson<Dict>(str);
		}

		str = PlayerPrefs.GetString("jsonLibraryPlanes");
		if(str == string.Empty)
		{
			libraryPlanes = new Dict();
			libraryPlanes.key = new List<int>();
			libraryPlanes.value = new List<int>();
		}
		else
		{
			libraryPlanes = JsonUtility.FromJson<Dict>(str);
		}

		str = PlayerPrefs.GetString("jsonLibraryShips");
		if(str == string.Empty)
		{
			libraryShips = new Dict();
			libraryShips.key = new List<int>();
			libraryShips.value = new List<int>();
		}
		else
		{
			libraryShips = JsonUtility.FromJson<Dict>(str);
		}

	}

    public static void SaveLibrary()
    {
        // Only the current category's dictionary is written. A category outside 1 to 3 writes
        // nothing, though PlayerPrefs.Save still runs.
        switch(Game.cCategoria)
        {
		    case 1:
				string json = JsonUtility.ToJson(libraryTanks);
				PlayerPrefs.SetString("jsonLibraryTanks4", json);
				break;
		    case 2:
				json = JsonUtility.ToJson(libraryPlanes);
				PlayerPrefs.SetString("jsonLibraryPlanes", json);
				break;
		    case 3:
				json = JsonUtility.ToJson(libraryShips);
				PlayerPrefs.SetString("jsonLibraryShips", json);
				break;
        }
		PlayerPrefs.Save();
	}

	public static void SavePrefab()
	{
		// Copies the user's totals into dataSave before serializing, so dataSave must already
		// exist, which LoadPrefab ensures.
		dataSave.allRightAnswer = GM.Instance.user.allRightAnswer;
		dataSave.onlineWins = GM.Instance.user.onlineWins;
		dataSave.allStars = GM.Instance.user.allStars;
		dataSave.winPoints = GM.Instance.user.winPoints;
		dataSave.stars = GM.Instance.user.stars;
		dataSave.noAds = GM.Instance.user.noAds;
		dataSave.volume = GM.Instance.user.volume;

		string json = JsonUtility.ToJson(dataSave);
		PlayerPrefs.SetString("jsonData2", json);
		PlayerPrefs.Save();

        // Achievements are saved with every profile save.
        SaveAch();
    }

	public static void LoadPrefab()
	{
		string str = PlayerPrefs.GetString("jsonData2");
        dataSave = JsonUtility.FromJson<DataSave>(str);

		// A missing or unreadable save under jsonData2 counts as a first launch. A rank-0
		// analytics event is sent, the user starts with 50 stars and volume 1, and these defaults
		// are written at once.
		if(dataSave==null)
		{		
			Analytics.CustomEvent("New Rank", new Dictionary<string, object>
			{
				{ "NumRank", 0}
			});

			dataSave = new DataSave();
			dataSave.stars = GM.Instance.user.stars = 50;
			dataSave.stars = GM.Instance.user.allStars = 50;
			dataSave.volume = GM.Instance.user.volume = 1;
			SavePrefab();
		}

		// Both paths end here: the saved values are copied into the user before the libraries and
		// achievements load and ShowInfo runs.
		GM.Instance.user.allRightAnswer = dataSave.allRightAnswer;
		GM.Instance.user.onlineWins = dataSave.onlineWins;
		GM.Instance.user.allStars = dataSave.allStars;
		GM.Instance.user.winPoints = dataSave.winPoints;
		GM.Instance.user.stars = dataSave.stars;
		GM.Instance.user.noAds = dataSave.noAds;
		GM.Instance.user.volume = dataSave.volume;
    
		LoadLibrary ();
		LoadAch ();

		GM.Instance.ShowInfo ();
	}
}
