/*
 * Routes UI button names and the Escape key to scene loads and pop-up windows, which it keeps as a
 * stack of instantiated prefabs parented to the scene's Canvas. Action is the central dispatcher:
 * each case opens a prefab with OpenMenu, pops the top window with CloseMenu, loads a scene, or
 * charges or credits stars through the shared GM singleton and the static Game and Data classes.
 * Scene changes go through LoadScene. Its coroutine waits one frame after the load and then calls
 * ShowWindows. ShowWindows opens queued achievement, rank or library notices one at a time, and
 * most of their close buttons call ShowWindows again until the queues are empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Analytics;


public class UIManager : MonoBehaviour {

  /// <summary>
  /// Stack of live window instances, with the last element as the top. OpenMenu pushes onto it and
  /// CloseMenu pops from it. Awake replaces it with a new empty list, so any contents serialized
  /// into the field are discarded.
  /// </summary>
  public List<GameObject> menuList;
  /// <summary>
  /// The pMenu fields hold prefabs, not instances. OpenMenu instantiates a fresh copy each time, so
  /// the prefab itself is never shown or destroyed.
  /// </summary>
  public GameObject pMenuTools;

  public GameObject pMenuAuthorisation;

  public GameObject pMenuGameOver;
  public GameObject pMenuNoStars;
  public GameObject pMenuShop;
  public GameObject pMenuNewRank;
  public GameObject pMenuInfo;

  public GameObject pMenuFindEnemy;
  public GameObject pMenuOnlineWin;
  public GameObject pMenuOnlineLose;
  public GameObject pMenuOnlineWinExit;
  public GameObject pMenuOnlineLoseDisconnect;

  public GameObject pMenuSubCat1;
  public GameObject pMenuSubCat2;
  public GameObject pMenuSubCat3;

  public GameObject pMenuSubCatLyb1;
  public GameObject pMenuSubCatLyb2;
  public GameObject pMenuSubCatLyb3;

  public GameObject pMenuWindowAch;
  public GameObject pMenuPrice5;

  public GameObject pMenuFilterCountry1;
  public GameObject pMenuFilterCountry2;
  public GameObject pMenuFilterCountry3;

  public GameObject pMenuFilterType1;
  public GameObject pMenuFilterType2;
  public GameObject pMenuFilterType3;

  public GameObject pMenuRankInfo;
  public GameObject pMenuReview;
  
  /// <summary>
  /// Parent for opened windows. When a scene unloads, its Canvas is destroyed and Unity's
  /// overloaded bool makes the reference test false, so OpenMenu looks up a GameObject named
  /// "Canvas" again in the new scene.
  /// </summary>
  public GameObject canvas;


  private static Dictionary<string, int> dh;
  private static Dictionary<string, int> di;

  private void Awake() {
    menuList = new List<GameObject>();
  }

  void Update() {
    // Escape is invoked by string name after a 0.25 second delay, so renaming the method silently
    // stops the key. Pressing Escape several times within the delay queues several calls.
    if (Input.anyKeyDown && Input.GetKeyDown(KeyCode.Escape)) {
      Invoke("Escape", 0.25f);
    }
      
    if (Input.anyKeyDown && Input.GetKeyDown(KeyCode.S)) {
    }
      
    if (Input.anyKeyDown && Input.GetKeyDown(KeyCode.Q)) {
      // Replaces the achievement key list with a new empty list in memory and logs a marker.
      Data.achievements.key = new List<int>(); Debug.Log("-=# Clear #=-");
    }
  }

  /// <summary>
  /// Back navigation keyed on exact scene names; a scene not listed here makes Escape do nothing.
  /// The GameBot branch cancels the bot's pending Invoke calls before leaving, and the Battle
  /// branch disconnects the match before returning to the main menu.
  /// </summary>
  public void Escape() {
    switch (SceneManager.GetActiveScene().name) {
      case "GameOffline": LoadScene("Training"); break;
      case "GameOnline": LoadScene("Battle"); break;
      case "GameBot": GM.Instance.bot.CancelInvoke(); LoadScene("Battle"); break;
      case "Achievements": LoadScene("HeadQuarters"); break;
      case "Career": LoadScene("HeadQuarters"); break;
      case "Library": LoadScene("HeadQuarters"); break;
      case "LibraryCategoria": LoadScene("HeadQuarters"); break;
      case "HeadQuarters": LoadScene("MainMenu"); break;
      case "Battle": GM.Instance.unet.DisconnectMatch(); LoadScene("MainMenu"); break;
      case "Training": LoadScene("MainMenu"); break;
      case "MainMenu": Application.Quit(); break;
    }
  }

  /// <summary>
  /// Shows at most one notice per call, with priority achievements, then rank, then library.
  /// Entries are not removed from the lists here, so if a list stays non-empty, each call reopens
  /// the same window. In the GameOnline and GameBot scenes it returns without opening anything.
  /// Data.SavePrefab runs after the achievement and rank windows but not after the library one.
  /// </summary>
  public void ShowWindows() {
    if (SceneManager.GetActiveScene().name == "GameOnline" || SceneManager.GetActiveScene().name == "GameBot") return;
    if (GM.Instance.listAch.Count > 0) {Debug.Log("Ach2"); Action("OpenWindowAch"); Data.SavePrefab();}
    else if (GM.Instance.listRank.Count > 0) {Debug.Log("Rank2"); Action("OpenWindowNewRank"); Data.SavePrefab();}
    else if (GM.Instance.listLyb.Count > 0) {Debug.Log("Lyb2"); Action("OpenWindowTank5");}
  }

  /// <summary>
  /// Pushes a new instance of the prefab and shows it.
  /// </summary>
  void OpenMenu(GameObject pMenu) {
    if (!canvas) canvas = GameObject.Find("Canvas");
    // Drops a top entry that compares equal to null, for example a window destroyed together with
    // the previous scene. Only the last entry is checked.
    if (menuList.Count > 0 && menuList[menuList.Count-1] == null) {
      menuList.RemoveAt(menuList.Count-1);
    }
    menuList.Add(Instantiate(pMenu));
    // Passing false for worldPositionStays keeps the prefab's own RectTransform layout relative to
    // the canvas instead of preserving its world position.
    menuList[menuList.Count-1].transform.SetParent (canvas.transform, false);
    // Activating explicitly makes prefabs that were saved inactive appear.
    menuList[menuList.Count-1].SetActive(true);
  }

  /// <summary>
  /// Pops the top window; does nothing on an empty stack. SetActive(false) hides the window at
  /// once, because Destroy only takes effect at the end of the frame.
  /// </summary>
  void CloseMenu() {
    if (menuList.Count > 0) {
      menuList[menuList.Count-1].SetActive(false);
      Destroy(menuList[menuList.Count-1]);
      menuList.RemoveAt(menuList.Count-1);
    }
  }



//загружает сцены выпиает окна
  public void LoadScene(string nameS) {
    // The coroutine runs on this component, so ShowWindows is reached only if this object survives
    // the scene change.
    StartCoroutine(LoadScene2(nameS));
  }

  public IEnumerator LoadScene2(string nameS) {
    // SceneManager.LoadScene applies the switch on the next frame. Yielding once lets the new
    // scene exist before ShowWindows, so its windows attach to the new Canvas.
    SceneManager.LoadScene(nameS);
    yield return null;
    ShowWindows();
  }

  /// <summary>
  /// Dispatches on the exact string passed, usually a button name; an unknown name is ignored.
  /// Several cases call Action recursively, for example to reuse the NoStars or window-close
  /// handling.
  /// </summary>
  public void Action(string buttonName) {
    switch (buttonName) {
      case "OpenWindowNewRank": 
                OpenMenu(pMenuNewRank);
                GM.Instance.audioManager.Play("SoundGetRank");
                // A logged-in user's data is reloaded each time a rank or achievement window
                // opens.
                if(GM.Instance.user.isUserLoggedIn){
                  GM.Instance.db.LoadUserData(GM.Instance.user.userId);
                }
                break;
      case "ButtonMenuNewRankClose": 
              CloseMenu(); 
                  // After the rank window closes, rank 5 opens the rank info window and rank 7
                  // logs an event and opens the review prompt. Any other rank resumes the notice
                  // queue at once. The info and review windows resume it when they close.
                  if(GM.Instance.user.currentRank == 5){
                    OpenMenu(pMenuRankInfo);
                  }else if(GM.Instance.user.currentRank == 7){Analytics.CustomEvent("Window Review Open", new Dictionary<string, object>{{"dummy", 1}});OpenMenu(pMenuReview);}
                  else{ShowWindows();}
                      break;
      case "ButtonMenuRankInfoClose": CloseMenu(); ShowWindows(); break;
      case "ButtonMenuReviewClose": CloseMenu(); ShowWindows(); break;
      // Closes the prompt, resumes the queue, logs the event, then opens the store page in the
      // external browser or app.
      case "ButtonMenuReviewYes": CloseMenu(); ShowWindows(); Analytics.CustomEvent("Window Review Button Yes", new Dictionary<string, object>{{"dummy", 1}}); Application.OpenURL("https://play.google.com/store/apps/details?id=com.galnobex.tps");  break;
      case "OpenWindowTank5": OpenMenu(pMenuPrice5); break;
      case "ButtonWindowTank5Close": CloseMenu(); ShowWindows(); break;
      case "OpenWindowAch": OpenMenu(pMenuWindowAch); GM.Instance.audioManager.Play("SoundGetAchievement"); if(GM.Instance.user.isUserLoggedIn){GM.Instance.db.LoadUserData(GM.Instance.user.userId);}break;
      case "ButtonWindowAchClose": CloseMenu(); ShowWindows(); break;
      // Closing a filter window reloads LibraryCategoria rather than only popping the window.
      case "CloseFilterWindow": CloseMenu(); LoadScene("LibraryCategoria"); break;

      case "ButtonFilter1": 
                    // Game.cCategoria picks the filter prefab: 1, 2 or 3 open the matching country
                    // window, and any other value opens nothing. ButtonFilter2 follows the same
                    // mapping for the type windows.
                    if(Game.cCategoria == 1){ 
                        OpenMenu(pMenuFilterCountry1);
                    }else if(Game.cCategoria == 2){ 
                        OpenMenu(pMenuFilterCountry2);
                    }else if(Game.cCategoria == 3){ 
                        OpenMenu(pMenuFilterCountry3);
                    }
                        
                        break;
      case "ButtonFilter2": 
                    if(Game.cCategoria == 1){ 
                        OpenMenu(pMenuFilterType1);
                    }else if(Game.cCategoria == 2){ 
                        OpenMenu(pMenuFilterType2);
                    }else if(Game.cCategoria == 3){ 
                        OpenMenu(pMenuFilterType3);
                    }
                        
                        break;
      case "ButtonFilter3": 
                            // The stars and access filters exclude each other. With stars on and
                            // access off, ButtonFilter4 first clears stars and then toggles access
                            // to true. Pressing it again turns access off, leaving both off.
                            if(GM.Instance.filterAccess){GM.Instance.filterAccess = false;}
                            GM.Instance.filterStars = !GM.Instance.filterStars; LoadScene("LibraryCategoria"); break;
      case "ButtonFilter4": 
                            if(GM.Instance.filterStars){GM.Instance.filterStars = false;}
                            GM.Instance.filterAccess = !GM.Instance.filterAccess; LoadScene("LibraryCategoria"); break;
      case "OpenMenuGameOver": 
                            OpenMenu(pMenuGameOver); 
                            GM.Instance.audioManager.Play("SoundLoseOffline"); 
                              break;
      case "OpenMenuOnlineWinExit": 
                            // The online price is credited here as the window opens, once for the win.
                            GM.Instance.AddStars(CONST.GAME_PRICE_ONLINE); 
                            OpenMenu(pMenuOnlineWinExit); 
                              break;
      // Disconnects, queues the Battle scene, and then requests a video ad. The ad request runs in
      // the same frame, before the scene actually switches.
      case "ButtonMOnlineWinExitClose": 
                            GM.Instance.unet.DisconnectMatch(); 
                            LoadScene("Battle"); 
                              
                            GM.Instance.appodeal.ShowVideo();
    break;
      case "OpenMenuOnlineWin": 
                            GM.Instance.audioManager.Play("SoundWinOnline"); 
                            // Each online win adds 3 win points, increments onlineWins and checks
                            // achievement 10. Achievement 6 is also checked when Game.hintsRound
                            // is 0, and achievement 8 when Game.numRightAnswers is 3.
                            GM.Instance.user.AddWinPoints(3);
                            GM.Instance.user.onlineWins++;

                            Data.CheckAch(10);
                            if(Game.hintsRound == 0){Data.CheckAch(6);}
                            if(Game.numRightAnswers == 3){Data.CheckAch(8);}
                              if(Game.useHints.Count >= 3){

                                 // Counts how many of the hint ids 1, 2 and 3 appear in useHints,
                                 // since Convert.ToInt16 turns true into 1 and false into 0. For
                                 // example, [2,2,2] gives y = 1 and checks achievement 7, while
                                 // [1,2,3] gives y = 3 and does not.
                                 int y = Convert.ToInt16(Game.useHints.Contains(1)) +
                                         Convert.ToInt16(Game.useHints.Contains(2)) +
                                         Convert.ToInt16(Game.useHints.Contains(3));

                                if(y == 1){Data.CheckAch(7);}
                              }
                            OpenMenu(pMenuOnlineWin); 
                              break;
      case "OpenMenuOnlineLose": 
                            // A loss with Game.numRightAnswers equal to 3 still checks achievement
                            // 9.
                            if(Game.numRightAnswers == 3){Data.CheckAch(9);}
                            GM.Instance.audioManager.Play("SoundLoseOnline"); 
                            OpenMenu(pMenuOnlineLose); 
                              break;
      case "OpenMenuOnlineLoseDisconnect": 
                            GM.Instance.audioManager.Play("SoundLoseOnline"); 
                            OpenMenu(pMenuOnlineLoseDisconnect); 
                              break;
      case "ButtonMOnlineWinClose": 
                            // The accumulated online stars are credited, cast to int, when the win
                            // window closes. Resetting the total to 0 afterwards means a later
                            // credit starts from zero.
                            GM.Instance.AddStars((int) GM.Instance.onlineStars); 
                            GM.Instance.onlineStars = 0; 
                            GM.Instance.unet.DisconnectMatch(); 
                            LoadScene("Battle"); 
                            
                            GM.Instance.appodeal.ShowVideo();
                              break;
      case "ButtonMOnlineLoseClose": 
                            GM.Instance.unet.DisconnectMatch(); 
                            LoadScene("Battle"); 
                            
                            GM.Instance.appodeal.ShowVideo();
    break;


      // Each share case passes a fixed message string to shareScreen.Share; only the wording
      // differs between rank, achievement and online win.
      case "ButtonShareRank": GM.Instance.shareScreen.Share("Я получил новое звание в сетевой викторине «Танки, Самолеты, Корабли». Присоединяйся к игре! #tskSG https://play.google.com/store/apps/details?id=com.galnobex.tps"); break;
      case "ButtonShareAch": GM.Instance.shareScreen.Share("Я заработал медаль в сетевой викторине «Танки, Самолеты, Корабли». Присоединяйся к игре! #tskSG https://play.google.com/store/apps/details?id=com.galnobex.tps"); break;
      case "ButtonShareOnlineWin": GM.Instance.shareScreen.Share("Я одержал победу в сетевой викторине «Танки, Самолеты, Корабли». Присоединяйся к игре! #tskSG https://play.google.com/store/apps/details?id=com.galnobex.tps"); break;

      case "ButtonUnlock5": 
        // Requires at least 5 stars. The library's key and value lists are parallel: the id's
        // position in key selects the value to raise by 50. The library is saved before the 5
        // stars are deducted.
        if (GM.Instance.user.stars >= 5) {
      var index = Game.libraryT.key.IndexOf(GM.Instance.mPrice5.id);
                    Game.libraryT.value[index] += 50;
                    Data.SaveLibrary();
                    GM.Instance.AddStars(-5); 
          GM.Instance.audioManager.Play("SoundAddLibrary");
          Data.CheckLyb();
          if(GM.Instance.user.isUserLoggedIn){
          GM.Instance.db.LoadUserData(GM.Instance.user.userId);
        }
  } 
          // Runs whether or not the unlock happened, so the window always closes and the notice
          // queue resumes.
          Action("ButtonWindowTank5Close"); break;

      case "ButtonTraining": LoadScene("Training"); break;
      case "ButtonCareer": 
          // Unauthenticated users get the authorisation window, with numTxtAuth recording the
          // source: Career 2, Battle 1, Achievements 3, Library 4, and the plain auth button 0.
          if (!GM.Instance.user.isUserLoggedIn) {GM.Instance.numTxtAuth = 2; OpenMenu(pMenuAuthorisation);}
          else LoadScene("Career"); 
          break;
      case "ButtonBattle": 
          if (!GM.Instance.user.isUserLoggedIn) {GM.Instance.numTxtAuth = 1; OpenMenu(pMenuAuthorisation);}
          else LoadScene("Battle"); 
          break;
      case "ButtonHeadQuarters": Analytics.CustomEvent("Button HeadQuarters", new Dictionary<string, object>{{"dummy", 1}}); LoadScene("HeadQuarters"); break;

      case "ButtonMenuToolsOpen": OpenMenu (pMenuTools); break;
      case "ButtonMenuToolsClose": CloseMenu (); break;

      case "BotGame": 
        // Disconnects any current match before the bot game starts.
        GM.Instance.unet.DisconnectMatch();
        GM.Instance.bot.StartBotGame();
          break;

      case "ButtonTanksOnline": 
        // Only checks the balance against the online price; nothing is deducted in this case.
        // Category 1 is set with subcategory 0, the search window opens and FindRoom starts. With
        // too few stars, the NoStars window opens instead. The planes and ships cases differ only
        // in category 2 and 3.
        if (GM.Instance.user.stars >= CONST.GAME_PRICE_ONLINE) {
          Analytics.CustomEvent("Button Online Tanks", new Dictionary<string, object>{{"dummy", 1}});
          Game.SetCategoria(1, 0); 
          OpenMenu(pMenuFindEnemy);
          GM.Instance.unet.FindRoom();
        } else 
          Action("OpenMenuNoStars");
        break;
    
      case "ButtonAirplanesOnline":
        if (GM.Instance.user.stars >= CONST.GAME_PRICE_ONLINE) {
          Analytics.CustomEvent("Button Online Planes", new Dictionary<string, object>{{"dummy", 1}});
          Game.SetCategoria(2, 0); 
          OpenMenu(pMenuFindEnemy);
          GM.Instance.unet.FindRoom();
        } else 
          Action("OpenMenuNoStars");
        break;

      case "ButtonShipsOnline":
        if (GM.Instance.user.stars >= CONST.GAME_PRICE_ONLINE) {
          Analytics.CustomEvent("Button Online Ships", new Dictionary<string, object>{{"dummy", 1}});
          Game.SetCategoria(3, 0); 
          OpenMenu(pMenuFindEnemy);
          GM.Instance.unet.FindRoom();
        } else 
          Action("OpenMenuNoStars");
        break;

      case "ButtonMenuFindEnemyClose": 
        // Closing the search window also disconnects, so matchmaking stops when the user backs
        // out.
        CloseMenu();
        
        GM.Instance.unet.DisconnectMatch();
        break;



      case "ButtonMenuAuthOpen":GM.Instance.numTxtAuth = 0;OpenMenu(pMenuAuthorisation);break;
      case "ButtonMenuAuthClose":CloseMenu();break;

      case "ButtonVK": 
          // The authorisation window is popped before VK login starts.
          CloseMenu();
          Analytics.CustomEvent("Button VK", new Dictionary<string, object>{{"dummy", 1}});
          GM.Instance.vkManager.LoginVk();
        break;
      case "ButtonLogOut": GM.Instance.vkManager.LogoutVk(); CloseMenu();break;

      case "ButtonMenuSubCatClose":CloseMenu();break;

      case "ButtonBackMainMenu":
          LoadScene("MainMenu");
          break;

      case "ButtonBackHeadQuarters":
          LoadScene("HeadQuarters");
          break;

      case "ButtonAirplanesOff":
        Analytics.CustomEvent("Button Offline Planes", new Dictionary<string, object>{{"dummy", 1}});
          OpenMenu(pMenuSubCat2);
          break;

      case "ButtonShipsOff":
        Analytics.CustomEvent("Button Offline Ships", new Dictionary<string, object>{{"dummy", 1}});
          OpenMenu(pMenuSubCat3);
          break;

      case "ButtonTanksOff":
      Analytics.CustomEvent("Button Offline Tanks", new Dictionary<string, object>{{"dummy", 1}});
          OpenMenu(pMenuSubCat1);
          break;

      // The number in parentheses is the category passed to GameOpen. SubC1 to SubC3 select
      // subcategories 1 to 3, and SubC4 selects subcategory 0.
      case "ButtonSubC1(1)": GameOpen(1, 1); break;
      case "ButtonSubC2(1)": GameOpen(1, 2); break;
      case "ButtonSubC3(1)": GameOpen(1, 3); break;
      case "ButtonSubC4(1)": GameOpen(1, 0); break;

      case "ButtonSubC1(2)": GameOpen(2, 1); break;
      case "ButtonSubC2(2)": GameOpen(2, 2); break;
      case "ButtonSubC3(2)": GameOpen(2, 3); break;
      case "ButtonSubC4(2)": GameOpen(2, 0); break;

      case "ButtonSubC1(3)": GameOpen(3, 1); break;
      case "ButtonSubC2(3)": GameOpen(3, 2);break;
      case "ButtonSubC4(3)": GameOpen(3, 0); break;


      case "MenuShop": Debug.Log("MenuShop"); break;
      case "ButtonAchievements": 
          if (!GM.Instance.user.isUserLoggedIn) {GM.Instance.numTxtAuth = 3; OpenMenu(pMenuAuthorisation);}
          else LoadScene("Achievements"); break;
      case "ButtonLibrary": 
          if (!GM.Instance.user.isUserLoggedIn) {GM.Instance.numTxtAuth = 4; OpenMenu(pMenuAuthorisation);}
          else {Analytics.CustomEvent("Button Library", new Dictionary<string, object>{{"dummy", 1}});LoadScene("Library");}
          break;

      case "ButtonBackLibrary": LoadScene("Library"); break;
      case "ButtonLibraryAirplanes": OpenMenu(pMenuSubCatLyb2); break;
      case "ButtonLibraryShips": OpenMenu(pMenuSubCatLyb3); break;
      case "ButtonLibraryTanks": OpenMenu(pMenuSubCatLyb1); break;
      case "ButtonMenuSubCatLybClose": CloseMenu(); break;

      // Same mapping as the game buttons, but routed to LibraryOpen, which charges nothing.
      case "ButtonSubC1Lyb(1)": LibraryOpen(1, 1); break;
      case "ButtonSubC2Lyb(1)": LibraryOpen(1, 2); break;
      case "ButtonSubC3Lyb(1)": LibraryOpen(1, 3); break;
      case "ButtonSubC4Lyb(1)": LibraryOpen(1, 0); break;

      case "ButtonSubC1Lyb(2)": LibraryOpen(2, 1); break;
      case "ButtonSubC2Lyb(2)": LibraryOpen(2, 2); break;
      case "ButtonSubC3Lyb(2)": LibraryOpen(2, 3); break;
      case "ButtonSubC4Lyb(2)": LibraryOpen(2, 0); break;

      case "ButtonSubC1Lyb(3)": LibraryOpen(3, 1); break;
      case "ButtonSubC2Lyb(3)": LibraryOpen(3, 2); break;
      case "ButtonSubC4Lyb(3)": LibraryOpen(3, 0); break;

      case "OpenMenuInfo": OpenMenu(pMenuInfo); break;

      case "OpenMenuNoStars": Analytics.CustomEvent("Window NoStars Open", new Dictionary<string, object>{{"dummy", 1}}); OpenMenu(pMenuNoStars); break;
      case "ButtonMenuNoStarsClose": CloseMenu(); break;
      case "ButtonMenuTankInfoClose": CloseMenu(); break;
      case "ButtonMenuShopOpen": Analytics.CustomEvent("Window NoStars Shop", new Dictionary<string, object>{{"dummy", 1}}); OpenMenu(pMenuShop); break;
      // Reopens the game-over window when the offline game reports a response, because
      // ButtonReplay closes that window before opening the shop. The gameOffline reference test
      // also covers a destroyed or missing game object.
      case "ButtonMenuShopClose": CloseMenu(); 
      if (GM.Instance.gameOffline && GM.Instance.gameOffline.response) OpenMenu(pMenuGameOver); break;
    
      // Pops the top window and requests a rewarded video, then reuses the shop-close case, which
      // pops one more window and may reopen game over.
      case "ButtonShowAds": CloseMenu(); GM.Instance.appodeal.ShowRewardedVideo(); Action("ButtonMenuShopClose"); break;
      case "ButtonBuyPos0": 
        // The product id string goes to the store and the analytics event records it. The shop is
        // then closed in the same call, without waiting for the purchase result.
        GM.Instance.store.BuyProduct("spack0");
        Analytics.CustomEvent("Button Buy", new Dictionary<string, object>{{"Product", "spack0"}});
        CloseMenu(); break;
      case "ButtonBuyPos1":
        GM.Instance.store.BuyProduct("spack1");
        Analytics.CustomEvent("Button Buy", new Dictionary<string, object>{{"Product", "spack1"}});
        CloseMenu();
        break;
      case "ButtonBuyPos2":
        GM.Instance.store.BuyProduct("spack2");
        Analytics.CustomEvent("Button Buy", new Dictionary<string, object>{{"Product", "spack2"}});
        CloseMenu();
        break;
      case "ButtonBuyPos3":
        GM.Instance.store.BuyProduct("spack3");
        Analytics.CustomEvent("Button Buy", new Dictionary<string, object>{{"Product", "spack3"}});
        CloseMenu();
        break;
      case "ButtonBuyNoAds":
        GM.Instance.store.BuyProduct("noads");
        Analytics.CustomEvent("Button Buy", new Dictionary<string, object>{{"Product", "noads"}});
        CloseMenu();
        break;

      case "ButtonBuyTest":
        GM.Instance.store.BuyProduct("test");
        CloseMenu();
        break;

      case "ButtonGameOver":
        LoadScene("Training");
        break;
      
      case "PanelAchievementsMask":
        GM.Instance.achManager.NewPos();
        break;

      case "ButtonReplay":
        // A replay charges the offline price, clears the Game state and reloads GameOffline.
        // Without enough stars, it replaces the game-over window with the shop directly instead of
        // the NoStars window.
        if (GM.Instance.user.stars >= CONST.GAME_PRICE_OFFLINE) {
          GM.Instance.AddStars(-CONST.GAME_PRICE_OFFLINE);
          Game.Clear();
          LoadScene("GameOffline");
        } else {
          CloseMenu();
          OpenMenu(pMenuShop);
        };
        break;
    }
  }

  /// <summary>
  /// The check is &gt;=, so a balance exactly equal to the offline price passes. Stars are deducted
  /// before the category is set and the scene loads. On failure the subcategory window is popped
  /// and NoStars opens.
  /// </summary>
  public void GameOpen(int nC, int nS) {
    if (GM.Instance.user.stars >= CONST.GAME_PRICE_OFFLINE) {
      GM.Instance.AddStars(-CONST.GAME_PRICE_OFFLINE);
      Game.SetCategoria(nC, nS);
      LoadScene("GameOffline");
    } else {
      CloseMenu();
      Action("OpenMenuNoStars");
    }
  }

  /// <summary>
  /// Resets the country and type filters to empty strings and both flags to false before the
  /// category is set, so filters chosen in one category do not carry over into the next library
  /// visit.
  /// </summary>
  public void LibraryOpen(int nC, int nS) {
      GM.Instance.filterCountry = string.Empty;
      GM.Instance.filterType = string.Empty;
      GM.Instance.filterStars = false;
      GM.Instance.filterAccess = false;
      Game.SetCategoria(nC, nS);
      LoadScene("LibraryCategoria");
  }
}
