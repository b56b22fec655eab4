/*
 * One row of the library list. ShowInfo picks a type icon for the current category and shows the
 * name and an unlock price based on the stored right-answer count. The price and index it leaves
 * in fields are what Unlock later uses, so ShowInfo must run first. MenuInfoOpen copies the item's
 * text into fields and registers this panel on GM so MenuInfo can read them.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanel : MonoBehaviour {

		public GameObject buttonUnlock;
		public GameObject buttonLook;

		public Image ico;
		public Text txtName;
		public Text txtPrice;

		/// <summary>
		/// Keeps its previous value, which starts at 0, when the item has no library entry.
		/// </summary>
		private int numRight;

		public string iName;
		public string iFileName;
		public string iInfo;
		public string iWiki;
		public string type;
		/// <summary>
		/// Position of the item in the parallel item lists; set by LibraryManager before ShowInfo.
		/// </summary>
		public int id;
		/// <summary>
		/// Position in Game.libraryT, or -1 when the item has no entry.
		/// </summary>
		public int index;
		public int price;

		public void ShowInfo() {

				type = GM.Instance.ltManager.lybList.type[id];

				// The icon follows the type string within the category; a type not listed keeps
				// the prefab's sprite.
				if(Game.cCategoria == 1) {
						switch(type) {
						case "легкий":
								ico.sprite = GM.Instance.art.icoT[0];
								break;

						case "средний":
								ico.sprite = GM.Instance.art.icoT[1];
								break;

						case "тяжелый":
								ico.sprite = GM.Instance.art.icoT[2];
								break;

						case "САУ":
								ico.sprite = GM.Instance.art.icoT[3];
								break;

						case "ПТ-САУ":
								ico.sprite = GM.Instance.art.icoT[4];
								break;
						}


				} else if(Game.cCategoria == 2) {
						switch(type) {
						case "Истребители":
								ico.sprite = GM.Instance.art.icoP[0];
								break;

						case "Штурмовики":
								ico.sprite = GM.Instance.art.icoP[1];
								break;

						case "Бомбардировщики":
								ico.sprite = GM.Instance.art.icoP[2];
								break;

						case "Разведчики":
								ico.sprite = GM.Instance.art.icoP[3];
								break;
						}

				} else if(Game.cCategoria == 3) {
						switch(type) {
						case "Эсминцы":
								ico.sprite = GM.Instance.art.icoS[0];
								break;

						case "Крейсеры":
								ico.sprite = GM.Instance.art.icoS[1];
								break;

						case "Линкоры":
								ico.sprite = GM.Instance.art.icoS[2];
								break;

						case "Авианосцы":
								ico.sprite = GM.Instance.art.icoS[3];
								break;

						case "Десантные":
								ico.sprite = GM.Instance.art.icoS[4];
								break;

						case "Фрегаты":
								ico.sprite = GM.Instance.art.icoS[5];
								break;
						}
				}

				txtName.text = GM.Instance.ltManager.lybList.name[id];



				// Game.libraryT is keyed by item number, not by list position.
				index = Game.libraryT.key.IndexOf(GM.Instance.ltManager.lybList.num[id]);
				
				if(index > -1) {
						numRight = Game.libraryT.value[index];
				}

				// A count of 50 or more counts as unlocked, so the buy button is swapped for the
				// view button.
				if(numRight >= 50) {
						buttonUnlock.SetActive(false);
						buttonLook.SetActive(true);
				} else {
						price = 5;
						// The price drops 3 stars per right answer and bottoms out at 5. With 0
						// answers it is 20, with 2 it is 14, with 5 it is 5, and from 6 to 49 it
						// stays at 5.
						if(numRight <= 5) price = 20 - numRight * 3;
						txtPrice.text = price.ToString();
				}
		}

	

		public void MenuUnlockOpen() {
				Unlock();
		}

		public void MenuInfoOpen() {

				GM.Instance.infoPanel = this;
				iName = Game.tItems.name[id];
				iInfo = Game.tItems.info[id];
				iFileName = Game.tItems.fileName[id];
				iWiki = Game.tItems.wiki[id];	

				GM.Instance.uiManager.Action("OpenMenuInfo");
		}





	/// unlock
		public void Unlock() {

				// Adding 50 always lifts the count past the unlock threshold, so running ShowInfo
				// again swaps the buttons. A missing entry is created first so the index is valid.
				if(GM.Instance.user.stars >= price) {

						if(index < 0) {
								Data.AddToLibrary(Game.tItems.num[id]);
								index = Game.libraryT.key.IndexOf(Game.tItems.num[id]);
						}

						Game.libraryT.value[index] += 50;
						Data.SaveLibrary();
						Data.CheckLyb();

						GM.Instance.AddStars(-price);

						GM.Instance.audioManager.Play("SoundAddLibrary");

						if(GM.Instance.user.isUserLoggedIn) {
								GM.Instance.db.LoadUserData(GM.Instance.user.userId);
						}

						ShowInfo();

				} else {			

						// With too few stars the shop opens instead.
						GM.Instance.uiManager.Action("ButtonMenuShopOpen");
				}							
		}




}
