/*
 * Builds the scrolling library list for the chosen category. SetFiltr turns the item lists into
 * idLyb, a list of item positions narrowed by the sub-category, country and type filters stored on
 * GM. It can also reorder that list by unlock progress or keep only unlocked items. Start then
 * spawns one InfoPanel per position and sets the scroll limits, and ScrollControl keeps the panel
 * within them. Rows read lybList through GM.Instance.ltManager, so Start registers this manager
 * before spawning any rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class LibraryManager : MonoBehaviour {

		public GameObject pInfoPanel;
		public GameObject panelT;
		public GameObject[] tInfo;

		private int max;

		public Sprite normalButton;
		public Sprite selectButton;
		public Image buttonF1;
		public Image buttonF2;
		public Image buttonF3;
		public Image buttonF4;

		public Technique lybList;
		public Text txtStars;
		public Text txtTitle;

		public ScrollRect scroll;

		public RectTransform panel;
		public float minY;
		public float maxY;

		/// <summary>
		/// Vertical distance between rows.
		/// </summary>
		private int SDVIG = 110;
	
		/// <summary>
		/// Item positions to show, in display order.
		/// </summary>
		public List<int> idLyb;



	/// <summary>
	/// Removes entry i from every parallel list at once so the lists stay aligned by position.
	/// </summary>
	public void Remove(int i) {
		lybList.num.RemoveAt(i);
		lybList.name.RemoveAt(i);
		lybList.fileName.RemoveAt(i);
		lybList.category.RemoveAt(i);
		lybList.country.RemoveAt(i);
		lybList.type.RemoveAt(i);
		lybList.info.RemoveAt(i);
		lybList.wiki.RemoveAt(i);
	}

	


	/// Filter
		public void SetFiltr() {

				lybList = Game.tItems;


				idLyb = new List<int>();

				var idLybAll = new List<KeyValuePair<int, int>>();


				//title
				switch(Game.cCategoria) {
				case 1: txtTitle.text = "Танки"; break;
				case 2: txtTitle.text = "Самолеты"; break;
				case 3: txtTitle.text = "Корабли"; break;
				}



				//Части
				for(int i = 0; i < lybList.num.Count;i++) {
						// Sub-category 0 means no restriction.
						if(Game.cSubCategoria == 0 || lybList.category[i] ==  Game.cSubCategoria) {
								idLyb.Add(i);
						} 
				}



				//Фильтр страна
				if(GM.Instance.filterCountry != String.Empty) {
						for(int i = 0; i < lybList.num.Count; i++) {
								if(lybList.country[i] !=  GM.Instance.filterCountry) {
										// Removing by value works because idLyb holds positions; a
										// position that is already absent is simply ignored.
										idLyb.Remove(i);
								}
						}
				}

				//Фильтр тип
				if(GM.Instance.filterType != String.Empty) {
						for(int i = 0; i < lybList.num.Count; i++) {
								if(lybList.type[i] !=  GM.Instance.filterType) {
										idLyb.Remove(i);
								}
						}
				}

				//Фильтр сначала доступные к разблокировке
				if(GM.Instance.filterStars) {

						for(int i = 0; i < idLyb.Count; i++) {
								// Library keys are taken here as position plus one.
								int indx= Game.libraryT.key.IndexOf(idLyb[i]+1);
								if(indx > -1) {
										if(Game.libraryT.value[indx] < 50) {
												// The sort key is 5 minus the stored count, so a
												// count of 3 gives 2 and 20 gives -15. Items with no
												// entry get 20, so after the ascending sort the most
												// advanced locked items come first and untouched
												// ones come last. Unlocked items are dropped.
												idLybAll.Add(new KeyValuePair<int, int>(idLyb[i], 5 - Game.libraryT.value[indx]));

										} else {
												idLyb.RemoveAt(i);
												// Step back after RemoveAt so the element that
												// shifted into slot i is still checked.
												i--;
										}

								} else {
										idLybAll.Add(new KeyValuePair<int, int>(idLyb[i], 20));
								}
						}

						//Сортируем
						idLybAll.Sort((firstPair,nextPair) => {
								return firstPair.Value.CompareTo(nextPair.Value);
						}
						);

						//Устанавливаем новые значения
						idLyb = new List<int>();
						foreach(KeyValuePair<int, int> x in idLybAll) {
								idLyb.Add(x.Key);
						}

				} 

				//Фильтр только доступные
				if(GM.Instance.filterAccess) {
						// Keeps only items with an entry of 50 or more; it runs after the sort, so
						// that order is kept.
						for(int i = 0; i < idLyb.Count; i++) {
								
								int indx= Game.libraryT.key.IndexOf(idLyb[i]+1);

								if(indx > -1 && Game.libraryT.value[indx] >= 50) {
										//в категории есть и разблокирирована
								} else {
										idLyb.RemoveAt(i);
										i--;
								}
						}
				}
		
		}



		/// <summary>
		/// Lights each filter button whose filter is active, builds idLyb and spawns the rows.
		/// </summary>
		void Start () {
				Data.CheckLyb();

				GM.Instance.ltManager = this;


			if(GM.Instance.filterCountry != String.Empty) {
				buttonF1.sprite = selectButton;
			} else {
				buttonF1.sprite = normalButton;
			}

			if(GM.Instance.filterType != String.Empty) {
				buttonF2.sprite = selectButton;
			} else {
				buttonF2.sprite = normalButton;
			}

			if(GM.Instance.filterStars) {
				buttonF3.sprite = selectButton;
			} else {
				buttonF3.sprite = normalButton;
			}
			
			if(GM.Instance.filterAccess) {
				buttonF4.sprite = selectButton;
			} else {
				buttonF4.sprite = normalButton;
			}

				SetFiltr();

				max = idLyb.Count;


		
				tInfo = new GameObject[max];

				minY = panel.transform.localPosition.y;

				for(int i=0;i<max;i++) {
						
						tInfo[i] = (GameObject)Instantiate(pInfoPanel);
						tInfo[i].transform.SetParent(panelT.transform,false);
						// Row i sits at y = -i*SDVIG, so row 3 is at -330.
						tInfo[i].transform.localPosition = new Vector2(0, -i*SDVIG);

						InfoPanel temp = tInfo[i].GetComponent<InfoPanel>();
						temp.id = idLyb[i];
						temp.ShowInfo();										
				}

				// The last row's offset becomes the positive scroll limit, with a floor of 500.
				// With 8 rows it is 7*110 = 770.
				if(max > 0) maxY = -tInfo[max-1].transform.localPosition.y;

				if(maxY < 500) maxY = 500;
					
		}

		public void ScrollControl() {

				if(panel.transform.localPosition.y < minY) {
						panel.transform.localPosition = new Vector2(0, minY);
				}  else if(panel.transform.localPosition.y > maxY) {
						panel.transform.localPosition = new Vector2(0, maxY);
				}
		}




}
