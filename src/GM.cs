/*
 * Holds one persistent game-wide object that keeps the scene's managers, UI headers and the game
 * data parsed from JSON text assets. Awake keeps the first instance, destroys later copies and
 * runs StartPoint once; StartPoint parses the tanks, planes, ships, achievements, ranks and bots
 * assets, then initializes the store, user, Game and ads. Other code reaches everything through
 * Instance. AddStars changes the star balance, saves, and refreshes whichever header is present.
 * Two coroutines load images into sprites for callers, and quitting saves the data and disconnects
 * an active player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using com.playGenesis.VkUnityPlugin;

public class GM : MonoBehaviour {
	/// <summary>
	/// Backing field for Instance; it is set by Awake, or by the getter's scene search if Instance
	/// is read first.
	/// </summary>
	private static GM _instance;
	public bool			offSound;
	public bool 		started;
	/// <summary>
	/// Hint lock counters: GameBotManager sets one to 2 when that hint is bought and lowers it by
	/// one as each new question screen starts; Game.Clear sets all three to zero.
	/// </summary>
	public int 			useHint1, useHint2, useHint3;
	public int			numTxtAuth;					//Номер сообщения о входе
	public DateTime		startTime;
	/// <summary>
	/// GameBotManager.GameOver sets this to false when a bot exists.
	/// </summary>
	public bool			act;
	/// <summary>
	/// GameBotManager.GetAnswer adds to this on every correct answer.
	/// </summary>
	public float		onlineStars;
	// 
	public List<int>	listAch;
	public List<int>	listRank;
	public List<int>	listLyb;
	//
	public string		filterCountry;
	public string		filterType;
	public bool			filterStars;
	public bool			filterAccess;

	public Sprite		borderGold;

	//
	public	LibraryManager 		ltManager;
	public	InfoPanel			infoPanel;
	public	MenuPrice5			mPrice5;
	private Texture2D 			imgTexture;
	private WWW 				imageSource;


	//Prefab
	public TextAsset			assetTanks;
	public TextAsset			assetPlanes;
	public TextAsset			assetShips;
	public TextAsset			assetRanks;
	public TextAsset			assetAchievements;
	public TextAsset			assetBots;
	public Achievements			achInfo;
	public BotsInfo				botsInfo;
	public GameOfflineManager 	gameOffline;
	public GameOnlineManager	gameOnline;
	public GameBotManager		gameBot;
	public AchievementManager 	achManager;
	public Technique			levelsTanks;
	public Technique			levelsPlanes;
	public Technique			levelsShips;
	public UserManager			user;
	public UNet					unet;
	public UIManager			uiManager;
	public DB					db;
	public Purchaser			store;
	public AppodealManager		appodeal;
	public VkApi 				vk;
	public VkController 		vkManager;
	public AudioManager 		audioManager;
	public ART					art;
	public ShareScreen			shareScreen;

	public HeaderOnline			headerOnline;
	public HeaderOffline		headerOffline;
	public HeaderBot			headerBot;
	public HeaderLibrary		headerLibrary;

	//PREFABS
	public Player 				player;
	public Bot					bot;

	
	//Получаем доступ к инстансу
	public static GM Instance {
		// When no instance is cached yet, this finds the first GM in the scene and keeps its
		// object alive across scene loads.
		get {
			if(_instance == null) {
				_instance = FindObjectOfType<GM>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
	
	void Awake() {
		if(_instance == null) {
			//Если инстанс пуст, запоминаем его
			_instance = this;
			//Делаем объект постоянным
			DontDestroyOnLoad(this);

			// StartPoint runs only for the instance that wins here, so the assets are parsed and
			// the services are initialized once per run.
			StartPoint();

		} else if(this != _instance) {
			//А если инстанс уже есть и происходит попытка записи другого инстанса, удаляем его
			Destroy(gameObject);
		}

	}
	//--- КОНЕЦ ИНИЦИАЛИЗАЦИИ ---//

	//вызывается автоматически после любой успешной покупки
	public void PurchaseCompleted() {
		Instance.audioManager.Play ("SoundBuyMoney");
		Data.SavePrefab ();
	}

	public void NewStartTime()
	{
		startTime = DateTime.UtcNow;
	}
	
	// ## START POINT
	//После инициализации в первый раз запускается стартовый метод
	public void StartPoint()
	{
		Debug.Log("STARTPoint!");
		listAch = new List<int> ();
		listRank = new List<int> ();
		listLyb = new List<int> ();


		// Game.SetCategoria later picks one of these three lists by category number: 1 is tanks, 2
		// is planes, 3 is ships.
		levelsTanks = JsonUtility.FromJson<Technique>(assetTanks.text);
		levelsPlanes = JsonUtility.FromJson<Technique>(assetPlanes.text);
		levelsShips = JsonUtility.FromJson<Technique>(assetShips.text);

		//assets
		achInfo = JsonUtility.FromJson<Achievements>(assetAchievements.text);
		// Ranks go into the static Data class, not a field on this object.
		Data.ranks = JsonUtility.FromJson<Ranks>(Instance.assetRanks.text);
		botsInfo = JsonUtility.FromJson<BotsInfo>(assetBots.text);

		// These initializers run only after every asset above has been parsed.
		store.Initialize ();
		user.Initialize ();
		Game.Initialize ();
		appodeal.Initialize();
	}
	// ** END START POINT

	public void AddStars(int stars)
	{
		// Only positive amounts add to the allStars total and trigger the achievement check. Hint
		// purchases pass a negative price, so AddStars(-3) lowers stars by 3 and leaves allStars
		// unchanged.
		if (stars > 0) {
			user.allStars += stars;
			Data.CheckAch (1, 0);
		}
		user.stars += stars;
		Data.SavePrefab ();
		ShowStars ();
	}

	//Загрузка картинки в спрайт;
	public delegate void LoadTehImgCallback(Sprite sprite);
	public IEnumerator LoadTehImg(string filename, LoadTehImgCallback callback)
	{

		// The folder comes from Game.CategoriaName; for example, category 1 reads
		// "<persistentDataPath>/tanks/<filename>.bytes".
		string path = "file:///" + Application.persistentDataPath + "/" + Game.CategoriaName () + "/" + filename + ".bytes";
		Debug.Log (path);
		Texture2D texture = new Texture2D(600, 450, TextureFormat.PVRTC_RGB2, false);
		WWW www = new WWW (path);
		yield return www;
		www.LoadImageIntoTexture (texture);
		// The sprite covers the whole loaded texture, and its pivot sits at the center.
		var spr = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));

		// The callback runs only after the download has finished, so callers receive the sprite on
		// a later frame.
		callback (spr);
	}

	//Загрузка аватарки
	public delegate void LoadPictureCallback(Sprite sprite);
	public IEnumerator LoadAvatar(string url, LoadPictureCallback callback)
	{
		Texture2D texture = new Texture2D(200, 200, TextureFormat.PVRTC_RGB2, false);
		WWW www = new WWW (url);
		yield return www;
		www.LoadImageIntoTexture (texture);
		var spr = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));

		callback (spr);
	}

	void OnApplicationQuit()
	{
		Data.SavePrefab ();
		// Unity's object truth test is false when no player exists or it has been destroyed, so
		// the network disconnect runs only during a match.
		if (player) {
			unet.DisconnectMatch ();
			Network.Disconnect ();
		}
		if (Instance.user.isUserLoggedIn) {
			Instance.db.LoadUserData (Instance.user.userId);
		}
		Debug.Log ("Quit");
	}

	public void ShowStars()
	{
		// Only the first header that exists, checked in the order bot, library, offline, online,
		// is refreshed.
		if (headerBot)
			headerBot.ShowStarsH ();
		else if (headerLibrary)
			headerLibrary.ShowStarsH ();
		else if (headerOffline)
			headerOffline.ShowStarsH ();
		else if (headerOnline)
			headerOnline.ShowStarsH ();
	}

	public void ShowInfo()
	{
		if (headerOffline)
			headerOffline.ShowInfo ();
	}
}
