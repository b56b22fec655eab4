/*
 * Waiting screen for the opponent search. Start shows a random hint and picks a wait time. Update
 * shows a countdown until that time has passed, then starts a bot game through the UI manager.
 * Clearing act makes the switch happen only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuFindEnemy : MonoBehaviour {

		public Text txtTimer;
		private float startTime;
		private float wait;
		private bool act;

		public Text txtInfo;
		private string[] txtHint = { 
"А вы знали, что подсказка “50/50” уберет с экрана два неверных ответа?",
"А вы знали, что подсказка “Двойной выстрел” позволит Вам совершить один неверный ответ?",
"А вы знали, что подсказка “Рация” покажет один неверный ответ?",
"А вы знали, что при достижении нового звания, Вы получите в качестве награды дополнительные звезды?",
"А вы знали, что время «отката» подсказок составляет 2 хода после использования?",
"А вы знали, что достичь более высокого звания можно только в онлайн сражениях?",
"А вы знали, что добавляя технику в свою библиотеку Вы сможете заработать больше наград?",
"А вы знали, что правильный ответ снижает стоимость техники на 3 звезды(но не меньше 5)?",
"А вы знали, что чем быстрее Вы отвечаете на вопрос в режиме «сражение», тем больше звезд получите в случае победы?",
"А вы знали, что добавленная в библиотеку техника будет отображаться в игре в золотой рамке?",
"А вы знали, что побеждая врагов выше по званию Вы получаете дополнительные звезды?",
"А вы знали, что в режиме тренировки каждые 10 правильных ответов повышают множитель числа заработанных звезд?"};

		void Start () {

				int rnd = Random.Range(0,txtHint.Length);
				txtInfo.text = txtHint[rnd];

				// Integer Random.Range excludes its upper bound, so the wait is 15 to 24 seconds.
				wait = Random.Range(15, 25);

				startTime = Time.time;
				act = true;
		}

		void Update () {

				if(act == false) return;

				if(Time.time < startTime + wait) {
						// The display is 30 minus the whole seconds elapsed, padded to two digits;
						// after 7.4 s it reads 00:23.
						txtTimer.text = "00:" + string.Format("{0:D2}",(30-Mathf.FloorToInt(Time.time - startTime)));

				} else {
						act = false;
						GM.Instance.uiManager.Action("BotGame");
				}
		}
}
