/*
 * Type filter window that works like the country one. PressButton stores one of thirteen type
 * names in GM.Instance.filterType, and Bulb lights the matching slot. The types are grouped into
 * tanks, aircraft and ships. Button numbers run from 1 to 13, but slot numbers restart at 1 in
 * each group.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuFilterType : MonoBehaviour {

		public Image[] imgSelect;
	
		void Start () {
				Bulb();
		}

		private void Bulb() {
				// All slots are grayed first, so at most one is green afterward.
				for(int i=0;i<imgSelect.Length;i++) {
						imgSelect[i].sprite = GM.Instance.art.bulbGray;
				}

				switch(GM.Instance.filterType) {
				case "легкий": imgSelect[1].sprite = GM.Instance.art.bulbGreen; break;
				case "средний": imgSelect[2].sprite = GM.Instance.art.bulbGreen; break;
				case "тяжелый": imgSelect[3].sprite = GM.Instance.art.bulbGreen; break;

				// Slots restart here: the type set by button 4 lights slot 1, and so does the one
				// set by button 8.
				case "Истребители": imgSelect[1].sprite = GM.Instance.art.bulbGreen; break;
				case "Штурмовики": imgSelect[2].sprite = GM.Instance.art.bulbGreen; break;
				case "Бомбардировщики": imgSelect[3].sprite = GM.Instance.art.bulbGreen; break;
				case "Разведчики": imgSelect[4].sprite = GM.Instance.art.bulbGreen; break;

				case "Эсминцы": imgSelect[1].sprite = GM.Instance.art.bulbGreen; break;
				case "Крейсеры": imgSelect[2].sprite = GM.Instance.art.bulbGreen; break;
				case "Линкоры": imgSelect[3].sprite = GM.Instance.art.bulbGreen; break;
				case "Авианосцы": imgSelect[4].sprite = GM.Instance.art.bulbGreen; break;
				case "Десантные": imgSelect[5].sprite = GM.Instance.art.bulbGreen; break;
				case "Фрегаты": imgSelect[6].sprite = GM.Instance.art.bulbGreen; break;

				case "": imgSelect[0].sprite = GM.Instance.art.bulbGreen; break;
				}
		}

		public void PressButton(int nB) {
				switch(nB) {
				case 1: GM.Instance.filterType = "легкий"; break;
				case 2: GM.Instance.filterType = "средний"; break;
				case 3: GM.Instance.filterType = "тяжелый"; break;

				case 4: GM.Instance.filterType = "Истребители"; break;
				case 5: GM.Instance.filterType = "Штурмовики"; break;
				case 6: GM.Instance.filterType = "Бомбардировщики"; break;
				case 7: GM.Instance.filterType = "Разведчики"; break;

				case 8: GM.Instance.filterType = "Эсминцы"; break;
				case 9: GM.Instance.filterType = "Крейсеры"; break;
				case 10: GM.Instance.filterType = "Линкоры"; break;
				case 11: GM.Instance.filterType = "Авианосцы"; break;
				case 12: GM.Instance.filterType = "Десантные"; break;
				case 13: GM.Instance.filterType = "Фрегаты"; break;

				// 0 clears the filter; on an empty string LibraryManager skips the type pass.
				case 0: GM.Instance.filterType = string.Empty; break;
				}

				Bulb();

				GM.Instance.audioManager.Play("SoundButton");
				// The window closes after 0.25 s so the new bulb shows before CloseFilterWindow.
				Invoke("Close", 0.25f);

		}


		private void Close() {
				GM.Instance.uiManager.Action("CloseFilterWindow");
		}



}
