/*
 * Runs one question of the single-player quiz. Start draws a new level into Game.level, sets the
 * picture, border and four answer labels, and locks any hints that are still on cooldown. Player
 * taps arrive through UseHint and GetAnswer, which share the per-question flags response, hintUse
 * and doubleShot. GetAnswer schedules NextLevel, which either records the right answer and reloads
 * the GameOffline scene for the next question, or ends the run in GameOver. State that spans
 * questions lives in the static Game class and the GM singleton; the flags here belong to one
 * question.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameOfflineManager : MonoBehaviour {

    public Text txtAnswer1;
    public Text txtAnswer2;
    public Text txtAnswer3;
    public Text txtAnswer4;
    public GameObject buttonAnswer1;
    public GameObject buttonAnswer2;
    public GameObject buttonAnswer3;
    public GameObject buttonAnswer4;
    public GameObject hintButton1;
    public GameObject hintButton2;
    public GameObject hintButton3;
    public GameObject hintImg1;
    public GameObject hintImg2;
    public GameObject hintImg3;
    public Image imgQuestion;
    public Image imgBorder;
    public Text txtHint;
    public int numQuestion;
    public string imgName;
    /// <summary>
    /// Set once an answer has decided the question; later GetAnswer calls return at once, so
    /// repeated taps cannot schedule NextLevel twice.
    /// </summary>
    public bool response;
    /// <summary>
    /// Outcome of the last pick, read by NextLevel when the delayed call fires.
    /// </summary>
    private bool responseRight;
    /// <summary>
    /// True once a hint has been paid for in this question; it limits the question to one hint and
    /// feeds the hint streak in NextLevel.
    /// </summary>
    private bool hintUse;
    /// <summary>
    /// Armed by the third hint; lets one wrong pick pass without ending the question.
    /// </summary>
    private bool doubleShot;
    /// <summary>
    /// Popup showing the combo multiplier for 1.5 seconds.
    /// </summary>
    public GameObject combo;
	// Use this for initialization
	void Start () {
        // Registers with the GM singleton so shared code can reach the current question's manager.
        GM.Instance.gameOffline = this;
        // Must run before every read of Game.level below, since it replaces the level those reads
        // use.
        Game.NewLevel();

        // The image loads in a coroutine and the callback assigns the sprite when loading
        // finishes, so the labels and hints below are set without waiting for it.
        StartCoroutine(GM.Instance.LoadTehImg(Game.level.fileName, delegate(Sprite result)
        {
            imgQuestion.sprite = result;
        }));

        // Library ids are the correct answer's idAnswer entry plus one; NextLevel adds the same
        // id, so this border check and that library write must use the same rule.
        int idLib = Game.level.idAnswer[Game.level.numAnswerRight] + 1;

        int index = Game.libraryT.key.IndexOf(idLib);
        // Gold border only when the library already holds this id with a count above 50; an
        // IndexOf result of -1 means the id was never added.
        if(index > -1 && Game.libraryT.value[index] > 50)
        {
            imgBorder.sprite = GM.Instance.borderGold;
        }


        txtAnswer1.text = Game.level.answer[0];
        txtAnswer2.text = Game.level.answer[1];
        txtAnswer3.text = Game.level.answer[2];
        txtAnswer4.text = Game.level.answer[3];

        // Hint cooldown: UseHint sets the counter to 2, and each Start that finds it positive
        // locks the hint and decrements it. Example: a hint bought in question 5 leaves 2;
        // questions 6 and 7 see 2 and 1 and lock it; question 8 sees 0 and the hint is usable
        // again.
        if (GM.Instance.useHint1 > 0)
        {
            hintButton1.GetComponent<Animator>().Play("RedHint");

            // The clock is parented to the hint image and reset to local origin and unit scale so
            // it sits exactly over it; the hint image itself is then hidden.
            GameObject _clockUse = Instantiate(GM.Instance.art.clock) as GameObject;
            _clockUse.transform.parent = hintImg1.transform;
            _clockUse.transform.localPosition = new Vector2(0, 0);
            _clockUse.transform.localScale = new Vector2(1, 1);

            hintImg1.GetComponent<Image>().enabled = false;
            GM.Instance.useHint1--;
        }
        if (GM.Instance.useHint2 > 0)
        {
            hintButton2.GetComponent<Animator>().Play("RedHint");

            GameObject _clockUse = Instantiate(GM.Instance.art.clock) as GameObject;
            _clockUse.transform.parent = hintImg2.transform;
            _clockUse.transform.localPosition = new Vector2(0, 0);
            _clockUse.transform.localScale = new Vector2(1, 1);

            hintImg2.GetComponent<Image>().enabled = false;
            GM.Instance.useHint2--;
        }
        if (GM.Instance.useHint3 > 0)
        {
            hintButton3.GetComponent<Animator>().Play("RedHint");

            GameObject _clockUse = Instantiate(GM.Instance.art.clock) as GameObject;
            _clockUse.transform.parent = hintImg3.transform;
            _clockUse.transform.localPosition = new Vector2(0, 0);
            _clockUse.transform.localScale = new Vector2(1, 1);

            hintImg3.GetComponent<Image>().enabled = false;
            GM.Instance.useHint3--;
        }

        // NextLevel increments numRightAnswers before reloading the scene, so this count already
        // includes the answer just given. Every tenth right answer shows a combo.
        if (Game.numRightAnswers != 0 && Game.numRightAnswers % 10 == 0)
        {
            int multiplier = 0;
            // Example: 20 right answers give 20 / 10 + 1 = 3, shown as "3X".
            multiplier = Mathf.FloorToInt(Game.numRightAnswers / 10f) + 1;
            combo.GetComponentInChildren<Text>().text = multiplier.ToString() + "X";
            ShowCombo();
            
            // multiplier - 1 equals numRightAnswers / 10, so these cases fire at 10, 20, 50 and
            // 100 right answers.
            switch(multiplier - 1)
            {
                case 1:
                    Data.CheckAch(2, 1);
                    break;
                case 2:
                    // The 20-answer achievement is checked only when Game.hintsRound is zero,
                    // meaning no paid hint has been counted there.
                    if(Game.hintsRound == 0)
                    {
                        Data.CheckAch(4, 0);
                    }
                    break;
                case 5:
                    Data.CheckAch(2, 5);
                    break;
                case 10:
                    Data.CheckAch(2, 10);
                    break;
            }
        }
    }

    private void ShowCombo()
    {
        combo.SetActive(true);
        // Invoke looks HideCombo up by name, so renaming that method would leave the popup
        // visible.
        Invoke("HideCombo", 1.5f);
    }

    private void HideCombo()
    {
        combo.SetActive(false);
    }

    /// <summary>
    /// The cooldown gate comes first, so a locked hint returns without even the click sound.
    /// </summary>
    public void UseHint(int NumHint)
    {
        switch (NumHint)
        {
            case 1:
                if (GM.Instance.useHint1 > 0)
                    return;
                break;

            case 2:
                if (GM.Instance.useHint2 > 0)
                    return;
                break;

            case 3:
                if (GM.Instance.useHint3 > 0)
                    return;
                break;
        }


        GM.Instance.audioManager.Play("SoundButton");

        // One hint per question: the flag is set before the star check and cleared again if stars
        // are short, so the player can retry.
        if (hintUse)
            return;
        hintUse = true;

        // The candidates are the three wrong indexes, 0 to 3 without numAnswerRight; after the
        // shuffle, the first entries choose which wrong answers a hint affects.
        List<int> _listID = new List<int>();
        for (int i = 0; i < 4; i++)//сохранили список номеров для скрытия
        {
            if (i != Game.level.numAnswerRight)
            {
                _listID.Add(i);
            }
        }
        Game.Shuffle<int>(_listID);//перемешали список

        switch (NumHint)
        {
            case 1:
                if (GM.Instance.user.stars >= CONST.PRICE_HINT1)
                {
                    hintButton1.GetComponent<Animator>().Play("RedHint");
                    // Removes two of the three wrong answers at random, leaving the right one and
                    // one wrong one.
                    HideButton(_listID[0]); HideButton(_listID[1]);
                    GM.Instance.AddStars(-1 * CONST.PRICE_HINT1);
                    GM.Instance.useHint1 = 2;
                } else
                {
                    // Not enough stars: the no-stars menu opens, nothing is charged, and hintUse
                    // is cleared so a hint can still be used.
                    GM.Instance.uiManager.Action("OpenMenuNoStars");
                    hintUse = false;
                }
                
                break;

            case 2:
                if (GM.Instance.user.stars >= CONST.PRICE_HINT2)
                {
                    hintButton2.GetComponent<Animator>().Play("RedHint");
                    hintImg2 = GM.Instance.art.clock;
                    // Marks one random wrong answer with the NoCorrect animation; that button
                    // stays clickable.
                    RedButton(_listID[0]);
                    GM.Instance.AddStars(-1 * CONST.PRICE_HINT2);
                    GM.Instance.useHint2 = 2;
                } else
                {
                    GM.Instance.uiManager.Action("OpenMenuNoStars");
                    hintUse = false; 
                }
                break;

            case 3:
                if (GM.Instance.user.stars >= CONST.PRICE_HINT3)
                {
                    hintButton3.GetComponent<Animator>().Play("RedHint");
                    hintImg3 = GM.Instance.art.clock;
                    // GetAnswer consumes doubleShot on the next pick.
                    doubleShot = true;
                    GM.Instance.AddStars(-1 * CONST.PRICE_HINT3);
                    GM.Instance.useHint3 = 2;
                } else
                {
                    GM.Instance.uiManager.Action("OpenMenuNoStars");
                    hintUse = false; 
                }
                break;
        }

        // hintsRound counts only hints that were actually paid for.
        if (hintUse) Game.hintsRound++;
    }

    /// <summary>
    /// Maps index 0 to 3 onto buttonAnswer1 to buttonAnswer4; any other value does nothing.
    /// HideButton uses the same mapping.
    /// </summary>
    private void RedButton(int nB)
    {
        switch (nB)
        {
            case 0:
                buttonAnswer1.GetComponent<Animator>().Play("NoCorrect");
                break;
            case 1:
                buttonAnswer2.GetComponent<Animator>().Play("NoCorrect");
                break;
            case 2:
                buttonAnswer3.GetComponent<Animator>().Play("NoCorrect");
                break;
            case 3:
                buttonAnswer4.GetComponent<Animator>().Play("NoCorrect");
                break;
        }
    }

    private void HideButton(int nB)
    {
        switch (nB)
        {
            case 0:
                buttonAnswer1.SetActive(false);
                break;
            case 1:
                buttonAnswer2.SetActive(false);
                break;
            case 2:
                buttonAnswer3.SetActive(false);
                break;
            case 3:
                buttonAnswer4.SetActive(false);
                break;
        }
    }

    public void GetAnswer(int numAnswer)
    {
        GM.Instance.audioManager.Play("SoundButton");


        if (response)
            return;

        // With doubleShot active a wrong first pick does not lock input, so it can be followed by
        // another; a right pick decides the question.
        if(!doubleShot || numAnswer == Game.level.numAnswerRight)
        response = true;

        // Defaults to the first button's animator; the switch replaces it for indexes 0 to 3.
        Animator _anim = buttonAnswer1.GetComponent<Animator>();

        switch (numAnswer)
        {
            case 0:
                _anim = buttonAnswer1.GetComponent<Animator>();
                break;
            case 1:
                _anim = buttonAnswer2.GetComponent<Animator>();
                break;
            case 2:
                _anim = buttonAnswer3.GetComponent<Animator>();
                break;
            case 3:
                _anim = buttonAnswer4.GetComponent<Animator>();
                break;
        }

        if (numAnswer == Game.level.numAnswerRight)//right button
        {
            GM.Instance.user.allRightAnswer++;
            // The achievement check runs after the lifetime right-answer total has been
            // incremented.
            Data.CheckAch(3, 0);


            _anim.GetComponent<Animator>().Play("Green");
            responseRight = true;
            GM.Instance.audioManager.Play("SoundRightAnswer");
        }
        else
        {
            _anim.GetComponent<Animator>().Play("Red");
            responseRight = false;

            // With doubleShot armed, a wrong pick does not reveal the correct answer, so the
            // second try is not given away.
            if(!doubleShot)
            switch (Game.level.numAnswerRight)
            {
                case 0:
                    buttonAnswer1.GetComponent<Animator>().Play("Correct");
                    break;
                case 1:
                    buttonAnswer2.GetComponent<Animator>().Play("Correct");
                    break;
                case 2:
                    buttonAnswer3.GetComponent<Animator>().Play("Correct");
                    break;
                case 3:
                    buttonAnswer4.GetComponent<Animator>().Play("Correct");
                    break;
            }
            
        }

        // The 1.5-second delay lets the Green or Red animation play. After a wrong pick spent on
        // doubleShot, nothing is scheduled and the player picks again.
        if (!doubleShot || responseRight)
            Invoke("NextLevel", 1.5f);

        // Any pick uses up doubleShot. Example: with the third hint, a wrong pick leaves response
        // false and schedules nothing; the next pick runs with doubleShot false, so it locks
        // input, reveals the correct answer if wrong, and schedules NextLevel.
        doubleShot = false;
    }

    private void NextLevel()
    {
        if (responseRight)
        {
            Data.AddToLibrary(Game.level.idAnswer[Game.level.numAnswerRight] + 1);

            // Game.hintsThree counts consecutive right answers that used a hint; a right answer
            // without a hint resets it to 0, and the achievement is checked only when it reaches
            // exactly 3.
            if (hintUse)
            {
                Game.hintsThree++;
                if (Game.hintsThree == 3)
                {
                    Data.CheckAch(5, 0);
                }
            }
            else
            {
                Game.hintsThree = 0;
            }

            // Incremented before the reload so the next Start's combo check sees the new total.
            // Every fifth right answer also shows an interstitial ad.
            Game.numRightAnswers++;
            if (Game.numRightAnswers % 5 == 0)
            {
                GM.Instance.appodeal.Interstitial();//show interstitial ad
            }
            GM.Instance.uiManager.LoadScene("GameOffline"); 

            // Win points are added only while currentRank is below 5.
            if(GM.Instance.user.currentRank < 5)
            {
                GM.Instance.user.AddWinPoints(1);
            }
        } else
        {
            GameOver();
        }
    }

    private void GameOver()
    {
        // Stops the answer animators so the buttons hold still behind the game-over menu.
        buttonAnswer1.GetComponent<Animator>().Stop();
        buttonAnswer2.GetComponent<Animator>().Stop();
        buttonAnswer3.GetComponent<Animator>().Stop();
        buttonAnswer4.GetComponent<Animator>().Stop();

        GM.Instance.appodeal.Interstitial();//show interstitial ad
        // The reward is one star per right answer in the run. Example: 7 right answers give 7
        // stars, stored in Game.getStarsGameOver and added to the balance before the menu opens.
        int _counter = 1;
        Game.getStarsGameOver = Game.numRightAnswers * _counter;
        GM.Instance.AddStars(Game.numRightAnswers * _counter);
        GM.Instance.uiManager.Action("OpenMenuGameOver");
    }
}
