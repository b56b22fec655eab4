/*
 * The volume slider starts at the user's stored volume, and Scroll passes each change to
 * audioManager.Vol.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTools : MonoBehaviour {

		public Slider slider;

		void Awake () {
				slider.value = GM.Instance.user.volume;
		}

		public void Scroll() {
				GM.Instance.audioManager.Vol(slider.value);

		}
}
