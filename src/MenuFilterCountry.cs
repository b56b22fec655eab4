/*
 * Country filter window. PressButton maps a button number to a country name stored in
 * GM.Instance.filterCountry, and Bulb shows the current filter as one green light among gray ones.
 * Button 0 stores an empty string, which LibraryManager treats as no country filter.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuFilterCountry : MonoBehaviour {

		/// <summary>
		/// Slot 0 stands for no filter; the slots after it follow the button numbers.
		/// </summary>
		public Image[] imgSelect = new Image[9];

		private void Start () {
				Bulb();
		}

		private void Bulb() {
				// Every slot is reset to gray first, so at most one stays green.
				for(int i=0;i<imgSelect.Length;i++) {
						imgSelect[i].sprite = GM.Instance.art.bulbGray;
				}

				switch(GM.Instance.filterCountry) {
				case "СССР": imgSelect[1].sprite = GM.Instance.art.bulbGreen; break;
				case "США": imgSelect[2].sprite = GM.Instance.art.bulbGreen; break;
				case "Япония": imgSelect[3].sprite = GM.Instance.art.bulbGreen; break;
				case "Германия": imgSelect[4].sprite = GM.Instance.art.bulbGreen; break;
				case "Франция": imgSelect[5].sprite = GM.Instance.art.bulbGreen; break;
				case "Великобритания": imgSelect[6].sprite = GM.Instance.art.bulbGreen; break;
				case "Китай": imgSelect[7].sprite = GM.Instance.art.bulbGreen; break;
				case "Чехословакия": imgSelect[8].sprite = GM.Instance.art.bulbGreen; break;
				case "Италия": imgSelect[8].sprite = GM.Instance.art.bulbGreen; break;
				// An empty filter lights slot 0.
				case "": imgSelect[0].sprite = GM.Instance.art.bulbGreen; break;
				}
		}

		public void PressButton(int nB) {
				switch(nB) {
				case 1: GM.Instance.filterCountry = "СССР"; break;
				case 2: GM.Instance.filterCountry = "США"; break;
				case 3: GM.Instance.filterCountry = "Япония"; break;
				case 4: GM.Instance.filterCountry = "Германия"; break;
				case 5: GM.Instance.filterCountry = "Франция"; break;
				case 6: GM.Instance.filterCountry = "Великобритания"; break;
				case 7: GM.Instance.filterCountry = "Китай"; break;
				case 8: GM.Instance.filterCountry = "Чехословакия"; break;
				case 9: GM.Instance.filterCountry = "Италия"; break;
				case 0: GM.Instance.filterCountry = string.Empty; break;
				}

				Bulb();

				GM.Instance.audioManager.Play("SoundButton");
				// The window closes 0.25 s later through Invoke, so the updated bulb and the click
				// sound come first.
				Invoke("Close", 0.25f);

		}
	

		private void Close() {
				GM.Instance.uiManager.Action("CloseFilterWindow");
		}
}
