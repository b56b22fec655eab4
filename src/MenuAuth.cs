/*
 * Fills the login prompt with the reason that matches GM.Instance.numTxtAuth. Values 0 to 4 each
 * pick a text naming the feature that needs a social-profile login: general features, online
 * battles, ranks, awards or the library. Any other value leaves the text as it was set in the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAuth : MonoBehaviour {

		public Text txtInfo;

		void Start () {


				switch(GM.Instance.numTxtAuth) {
				case 0: 
						txtInfo.text = "Для раскрытия полного игрового функционала вам необходимо авторизоваться через ваш социальный профиль. Также после авторизации мы сможем сохранить весь игровой прогресс."; 
						break;

				case 1: 
						txtInfo.text = "Для присоединения к онлайн сражениям с другими игроками вам необходимо авторизоваться через ваш социальный профиль. Также после авторизации мы сможем сохранить весь игровой прогресс."; 
						break;

				case 2: 
						txtInfo.text = "Для отслеживания получаемых вами званий вам необходимо авторизоваться через ваш социальный профиль. Также после авторизации мы сможем сохранить весь игровой прогресс."; 
						break;

				case 3: 
						txtInfo.text = "Для отслеживания получаемых вами наград вам необходимо авторизоваться через ваш социальный профиль. Также после авторизации мы сможем сохранить весь игровой прогресс."; 
						break;

				case 4: 
						txtInfo.text = "Для просмотра библиотеки техники вам необходимо авторизоваться через ваш социальный профиль. Также после авторизации мы сможем сохранить весь игровой прогресс."; 
						break;

				}
				


		}
}
