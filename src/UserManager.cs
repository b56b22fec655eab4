/*
 * Holds the signed-in player's profile and progress in memory and keeps rank, stars and a remote
 * copy of the profile in step. Initialize loads local data, recomputes rank, starts the VK plugin
 * and fetches the profile if a session already exists. AuthCompleted then waits in StartPointDB
 * until Initialize has set act before asking the database for the saved record. LoadUserDB adopts
 * the remote record when it has more total stars and a matching password; otherwise it uploads
 * local state through SaveUserDB. Both database methods do nothing while isUserLoggedIn is false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
public class UserManager : MonoBehaviour {
    [HideInInspector] public string userId;
    [HideInInspector] public string userPsw;
    [HideInInspector] public int stars;
    [HideInInspector] public int winPoints;
    [HideInInspector] public int allStars;
    [HideInInspector] public int currentRank;
    [HideInInspector] public bool noAds;
    [HideInInspector] public string nickName;
    [HideInInspector] public string urlAvatar;
    [HideInInspector] public bool isUserLoggedIn;
    [HideInInspector] public float volume;
    [HideInInspector] public int allRightAnswer;
    [HideInInspector] public int onlineWins;
    [HideInInspector] public Sprite imgAvatar;
    /// <summary>
    /// Set at the end of Initialize; StartPointDB polls it so the database load cannot start before
    /// local data is loaded.
    /// </summary>
    bool act;
    public void Initialize() {
        Data.LoadPrefab();
        // Adding zero recomputes the rank from the loaded win points without granting stars, list
        // entries or analytics.
        AddWinPoints(0);
        isUserLoggedIn = false;
        GM.Instance.vk.Initialize();
        if (GM.Instance.vk.IsUserLoggedIn) {
            GM.Instance.vkManager.GetMyDataFromVk(3);
        }
        act = true;
    }
    public void AddWinPoints(int wp) {
        winPoints += wp;
        int maxplayerRank = 0;
        // Keeps the last index at or above the current rank whose threshold is met. With
        // thresholds 0, 10, 30, rank 0 and 15 points, the result is 1. Rank only ever moves up
        // because of the check below.
        for (int i = currentRank; i < Data.ranks.id.Count; i++) {
            if(Data.ranks.winPoints[i] <= winPoints) {
                maxplayerRank = i;
            }
        }
        if (maxplayerRank > currentRank) {
            currentRank = maxplayerRank;
            // Rewards, the rank list and analytics fire only for real gains; a zero-point
            // recalculation just updates the rank and refreshes the info display.
            if (wp != 0) {
                GM.Instance.AddStars(Data.ranks.rewardStars[currentRank]);
                GM.Instance.listRank.Add(currentRank);
                Analytics.CustomEvent("New Rank", new Dictionary<string, object>
              {
              { "NumRank", currentRank }
               });
            }
            

            GM.Instance.ShowInfo();
        }
    }
    public void LoadUserDB(UserDB userDB) {
        if (!isUserLoggedIn) {
            return;
        }
        // Total stars decide which copy is newer: the remote one wins only when strictly larger,
        // and equal or fewer uploads local data instead. The password must match in both cases.
        if (userDB.allStars > allStars) {
            if (userDB.userPsw == userPsw) {
                onlineWins = userDB.onlineWins;
                allRightAnswer = userDB.allRightAnswer;
                allStars = userDB.allStars;
                stars = userDB.stars;
                winPoints = userDB.winPoints;
                noAds = userDB.noAds;
                // An empty library string leaves the locally saved copy untouched.
                if (userDB.libraryTanks != string.Empty) PlayerPrefs.SetString("jsonLibraryTanks4", userDB.libraryTanks);
                if (userDB.libraryPlanes != string.Empty) PlayerPrefs.SetString("jsonLibraryPlanes", userDB.libraryPlanes);
                if (userDB.libraryShips != string.Empty) PlayerPrefs.SetString("jsonLibraryShips", userDB.libraryShips);
                Data.LoadLibrary();
                // Refreshes the active category's library after reloading; categories 1, 2 and 3
                // map to tanks, planes and ships, and 0 leaves it unchanged.
                if (Game.cCategoria > 0) Game.libraryT = new[] { Data.libraryTanks, Data.libraryPlanes, Data.libraryShips }[Game.cCategoria - 1];
                if (userDB.achievements != string.Empty) Data.achievements = JsonUtility.FromJson<Ach>(userDB.achievements);
                GM.Instance.ShowStars();
                // Recomputes rank from the adopted win points without rewarding again.
                AddWinPoints(0);
            }
        } else {
            if (userDB.userPsw == userPsw) {
                SaveUserDB();
            }
        }
    }
    public void SaveUserDB() {
        if (!isUserLoggedIn) {
            return;
        }
        // Libraries and achievements go out as JSON strings, the same form LoadUserDB writes back
        // to PlayerPrefs and parses.
        UserDB userDB = new UserDB();
        userDB.userId = userId;
        userDB.userPsw = userPsw;
        userDB.allStars = allStars;
        userDB.allRightAnswer = allRightAnswer;
        userDB.onlineWins = onlineWins;
        userDB.stars = stars;
        userDB.winPoints = winPoints;
        userDB.noAds = noAds;
        userDB.nickName = nickName;
        userDB.currentRank = currentRank;
        userDB.libraryTanks = JsonUtility.ToJson(Data.libraryTanks);
        userDB.libraryPlanes = JsonUtility.ToJson(Data.libraryPlanes);
        userDB.libraryShips = JsonUtility.ToJson(Data.libraryShips);
        userDB.achievements = JsonUtility.ToJson(Data.achievements);
        GM.Instance.db.SaveUserData(userDB);
    }
    public void ShowNewHeader() {
        if (GM.Instance.headerOffline) {
            GM.Instance.headerOffline.LoggedIn.SetActive(true);
            GM.Instance.headerOffline.LoggedOut.SetActive(false);
        }
        // The avatar loads in a coroutine, so the image and header refresh only happen in the
        // callback; the header is null-checked because it may not exist.
        StartCoroutine(GM.Instance.LoadAvatar(urlAvatar, (result) => {
            imgAvatar = result;
            if (GM.Instance.headerOffline)
                GM.Instance.headerOffline.ShowInfo();
        }));
    }
    public void AuthCompleted() {
        Analytics.CustomEvent("VK AuthCompleted", new Dictionary<string, object>
              {
              { "dummy", 1}
               }) ;
        ShowNewHeader();
        StartPointDB();
    }
    void StartPointDB() {
        if (act) {
            if (isUserLoggedIn) {
                GM.Instance.db.LoadUserData(userId);
            }
        } else {
            // Retries by name every 0.1 seconds until Initialize has run.
            Invoke("StartPointDB", 0.1f);
        }
    }
    public void NoAds() {
        noAds = true;
        // Persists the flag locally; the database copy changes only on the next SaveUserDB.
        Data.SavePrefab();
    }
}
