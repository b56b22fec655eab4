/*
 * Runs one question screen of a match against a bot. Start registers the screen on GM, loads the
 * question image, adds a gold border for often-answered items, fills in the four answers, and
 * shows hints that are still locked from earlier screens. UseHint spends stars on one of three
 * hints per screen. GetAnswer scores a click and adds a time-weighted and rank-weighted reward.
 * One second later, NextLevel reports the result to the bot. GameOver opens the win or lose menu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameBotManager : MonoBehaviour {
	public	Text 		txtAnswer1, txtAnswer2, txtAnswer3, txtAnswer4;
	public 	GameObject 	buttonAnswer1, buttonAnswer2, buttonAnswer3, buttonAnswer4;
	public	GameObject	hintButton1, hintButton2, hintButton3;//Для анимации окраски
	public	GameObject	hintImg1, hintImg2, hintImg3;
	public	Image 		imgQuestion;
	public	Image 		imgBorder;
	public 	Text		txtHint;
	public int 			numQuestion;			//Номер вопроса
	public string 		imgName;				//Название файла с картинкой текущего положения
	/// <summary>
	/// Once this is true, GetAnswer ignores further clicks on this screen.
	/// </summary>
	public bool			response;				//Может ли пользователь отвечать. Начало раунда.
	private bool		responseRight;			//Правильный последний ответ
	/// <summary>
	/// Allows only one hint per screen; it goes back to false when the player cannot afford the
	/// chosen hint.
	/// </summary>
	private bool		hintUse;				//Проверяет использование подсказки 1,2,3
	/// <summary>
	/// Set by hint 3. It gives one extra try after a wrong first click.
	/// </summary>
	private bool 		doubleShot;

	void Start () {
		// Registers this screen so other code can reach it through GM.Instance.gameBot.
		GM.Instance.gameBot = this;

		//Загрузка картинки
		StartCoroutine (GM.Instance.LoadTehImg (GM.Instance.bot.level.fileName, (Sprite result) => {
			imgQuestion.sprite = result;
		}));

		//Рамка если страйк больших НТ
		int idImg = Game.level.idAnswer[Game.level.numAnswerRight] + 1;
		int idLibrary = Game.libraryT.key.IndexOf (idImg);
		// A key that is not in the library gives -1 and keeps the default border; a count of 51 or
		// more gets the gold border.
		if (idLibrary > -1 && Game.libraryT.value [idLibrary] > 50) {		//Рамка !
			imgBorder.sprite = GM.Instance.borderGold;
		}

		//Загрузка 4 ответов
		txtAnswer1.text = GM.Instance.bot.level.answer [0];
		txtAnswer2.text = GM.Instance.bot.level.answer [1];
		txtAnswer3.text = GM.Instance.bot.level.answer [2];
		txtAnswer4.text = GM.Instance.bot.level.answer [3];	


		//Использовать подсказки
		if (GM.Instance.useHint1 > 0) {
			hintButton1.GetComponent<Animator> ().Play ("RedHint");
			// A clock object is placed at the center of the hint icon, and the icon's own image is
			// hidden.
			GameObject hintB = Instantiate (GM.Instance.art.clock);
			hintB.transform.parent = hintImg1.transform;
			hintB.transform.localPosition = new Vector2 (0, 0);
			hintB.transform.localScale = new Vector2 (1, 1);
			hintImg1.GetComponent<Image> ().enabled = false;
			GM.Instance.useHint1--;
		}
		if (GM.Instance.useHint2 > 0) {
			hintButton2.GetComponent<Animator> ().Play ("RedHint");
			GameObject hintB = Instantiate (GM.Instance.art.clock);
			hintB.transform.parent = hintImg2.transform;
			hintB.transform.localPosition = new Vector2 (0, 0);
			hintB.transform.localScale = new Vector2 (1, 1);
			hintImg2.GetComponent<Image> ().enabled = false;
			GM.Instance.useHint2--;
		}
		if (GM.Instance.useHint3 > 0) {
			hintButton3.GetComponent<Animator> ().Play ("RedHint");
			GameObject hintB = Instantiate (GM.Instance.art.clock);
			hintB.transform.parent = hintImg3.transform;
			hintB.transform.localPosition = new Vector2 (0, 0);
			hintB.transform.localScale = new Vector2 (1, 1);
			hintImg3.GetComponent<Image> ().enabled = false;
			GM.Instance.useHint3--;
		}
	}

	//Получение значения подсказки из Главного класса;
	public void UseHint(int NumHint)
	{
		// Locked hints return here before the click sound plays.
		switch (NumHint) {
		case 1: if (GM.Instance.useHint1 > 0) return; break;
		case 2: if (GM.Instance.useHint2 > 0) return; break;
		case 3: if (GM.Instance.useHint3 > 0) return; break;
		}

		GM.Instance.audioManager.Play ("SoundButton");
		if (hintUse) {
			return;
		} else {
			hintUse = true;
		}

		// Collects the three wrong positions and shuffles them. For example, if the right answer
		// is 2, the list [0,1,3] is shuffled so each hint affects random wrong answers.
		List <int> numRndList = new List<int> ();
		for (int i = 0; i < 4; i++) {
			if (i != GM.Instance.bot.level.numAnswerRight)
				numRndList.Add (i);
		}

		Game.Shuffle (numRndList);

		switch (NumHint) {
		case 1: 
			if (GM.Instance.user.stars >= CONST.PRICE_HINT1) {
				hintButton1.GetComponent<Animator> ().Play ("RedHint");
				// Hides two of the three wrong buttons, leaving the right answer and one wrong
				// one.
				HideButton (numRndList [0]);
				HideButton (numRndList [1]);
				// The price is charged as a negative AddStars call, so it lowers stars but not
				// allStars.
				GM.Instance.AddStars (-1 * CONST.PRICE_HINT1);
				Game.useHints.Add (1);
				GM.Instance.useHint1 = 2;
			} else {
				hintUse = false;
			}
			break;
		case 2:
			if (GM.Instance.user.stars >= CONST.PRICE_HINT2) {
				hintButton2.GetComponent<Animator> ().Play ("RedHint");
				// Marks one wrong button with the NoCorrect animation without hiding it.
				RedButton (numRndList [0]);
				GM.Instance.AddStars (-1 * CONST.PRICE_HINT2);
				Game.useHints.Add (2);
				GM.Instance.useHint2 = 2;
			} else {
				hintUse = false;
			}
			break;
		case 3:
			if (GM.Instance.user.stars >= CONST.PRICE_HINT3) {
				hintButton3.GetComponent<Animator> ().Play ("RedHint");
				doubleShot = true;
				GM.Instance.AddStars (-1 * CONST.PRICE_HINT3);
				Game.useHints.Add (3);
				GM.Instance.useHint3 = 2;
			} else {
				hintUse = false;
			}
			break;
		}
		// Only hints that were actually bought are counted for the round.
		if (hintUse)
			Game.hintsRound++;
	}

	private void RedButton(int nB)
	{
		switch (nB) {
		case 0:
			buttonAnswer1.GetComponent<Animator> ().Play ("NoCorrect");
			break;
		case 1:
			buttonAnswer2.GetComponent<Animator> ().Play ("NoCorrect");
			break;
		case 2:
			buttonAnswer3.GetComponent<Animator> ().Play ("NoCorrect");
			break;
		case 3:
			buttonAnswer4.GetComponent<Animator> ().Play ("NoCorrect");
			break;
		}
	}

	private void HideButton(int nB)
	{
		switch (nB) {
		case 0:
			buttonAnswer1.SetActive (false);
			break;
		case 1:
			buttonAnswer2.SetActive (false);
			break;
		case 2:
			buttonAnswer3.SetActive (false);
			break;
		case 3:
			buttonAnswer4.SetActive (false);
			break;
		}
	}

	//Нажатие на ответ
	public void GetAnswer(int numAnswer)
	{
		GM.Instance.audioManager.Play ("SoundButton");
		// Once response is set, this screen ignores further clicks. Under doubleShot, a wrong first
		// click leaves it unset so a second answer is accepted.
		if (response)
			return;
		
		if(!doubleShot || numAnswer == GM.Instance.bot.level.numAnswerRight)
			response = true;

		// Button 1's animator is the default for any number outside 0 to 3.
		Animator butAn = buttonAnswer1.GetComponent<Animator> ();
		switch (numAnswer) {
		case 0:
			butAn = buttonAnswer1.GetComponent<Animator> ();
			break;
		case 1:
			butAn = buttonAnswer2.GetComponent<Animator> ();
			break;
		case 2:
			butAn = buttonAnswer3.GetComponent<Animator> ();
			break;
		case 3:
			butAn = buttonAnswer4.GetComponent<Animator> ();
			break;
		}

		if (numAnswer == GM.Instance.bot.level.numAnswerRight) {
			butAn.GetComponent<Animator> ().Play ("Green");
			responseRight = true;
			// A time of 5 seconds or less gives 3, up to 10 seconds gives 2, and longer gives 1.5.
			// For example, 7 seconds with rank1 3 and rank2 8 gives 2 × ((8-3)/10+1) = 2 × 1.5 =
			// 3.0 stars.
			float lTime = GM.Instance.headerBot.levelTime;
			float xOven;
			if (lTime <= 5f) {
				xOven = 3;
			} else if (lTime > 5f && lTime <= 10f) {
				xOven = 2;
			} else
				xOven = 1.5f;

			float xWeightRank;
			if (GM.Instance.bot.rank1 >= GM.Instance.bot.rank2) {
				xWeightRank = 1.2f;
			} else{
				xWeightRank = (GM.Instance.bot.rank2 - GM.Instance.bot.rank1) / 10f + 1;
			}


			GM.Instance.onlineStars += xOven * xWeightRank;

		} else {
			butAn.GetComponent<Animator> ().Play ("Red");
			responseRight = false;
			// While the extra try is active, a wrong click does not reveal the correct answer, so
			// the second try still means something.
			if (!doubleShot) {
				switch (GM.Instance.bot.level.numAnswerRight) {
				case 0:
					buttonAnswer1.GetComponent<Animator> ().Play ("Correct");
					break;
				case 1:
					buttonAnswer2.GetComponent<Animator> ().Play ("Correct");
					break;
				case 2:
					buttonAnswer3.GetComponent<Animator> ().Play ("Correct");
					break;
				case 3:
					buttonAnswer4.GetComponent<Animator> ().Play ("Correct");
					break;
				}
			}
		}

		// A wrong click during the extra try schedules nothing and clears doubleShot. With
		// response still false, the next click is then accepted as final.
		if (!doubleShot || responseRight)
			Invoke ("NextLevel", 1f);
		doubleShot = false;
	}

	//Создаем новый вопрос за 1сек
	void NextLevel()
	{
		Game.numRightAnswers++;

		if (responseRight) {
			// Converts the zero-based index to the one-based library key before recording the
			// item.
			Data.AddToLibrary (GM.Instance.bot.level.idAnswer [Game.level.numAnswerRight] + 1);
			GM.Instance.bot.AnswerRight (1);
		} else {
			GM.Instance.bot.AnswerWrong (1);
		}
	}

	//false запрещает игроку отвечать;
	public void GameOver()
	{
		if (GM.Instance.bot)
			GM.Instance.act = false;

		// The win menu opens only when the player has strictly fewer wrong answers than the bot; a
		// tie opens the lose menu.
		if (GM.Instance.bot.p1Wrong < GM.Instance.bot.p2Wrong) {
			GM.Instance.uiManager.Action ("OpenMenuOnlineWin");
		} else {
			GM.Instance.uiManager.Action ("OpenMenuOnlineLose");
		}
	}

}
