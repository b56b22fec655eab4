/*
 * Plays one question of a two-player online match, taking the question from
 * GM.Instance.player.level. UseHint and GetAnswer handle taps with the same per-question flags and
 * hint cooldown counters as the single-player screen. After one second, NextLevel reports the
 * result through the player object instead of loading the next question. A right answer earns
 * fractional online stars scaled by answer speed and by the two ranks on GM.Instance.bot. Bought
 * hints are logged in Game.useHints, and GameOver picks win or loss by comparing the two players'
 * wrong-answer counts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Drives one question of an online match; the question, and the gold border's check, come from
/// GM.Instance.player.level.
/// </summary>
public class GameOnlineManager : MonoBehaviour {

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
    /// Set once an answer has decided the question; later GetAnswer calls return at once.
    /// </summary>
    public bool response;
    /// <summary>
    /// Outcome of the last pick, read by the delayed NextLevel.
    /// </summary>
    private bool responseRight;
    /// <summary>
    /// Allows one paid hint per question.
    /// </summary>
    private bool hintUse;
    /// <summary>
    /// Armed by the third hint; lets one wrong pick pass.
    /// </summary>
    private bool doubleShot;
    
    // Use this for initialization
    void Start()
    {
        // Registration happens before the null check, so GM.Instance.gameOnline is set even when
        // there is no player; in that case the rest of Start is skipped.
        GM.Instance.gameOnline = this;
        if (GM.Instance.player == null)
            return;

        StartCoroutine(GM.Instance.LoadTehImg(GM.Instance.player.level.fileName, delegate(Sprite result)
        {
            imgQuestion.sprite = result;
        }));

        // Uses the same id rule as NextLevel's library write (idAnswer of the right answer plus
        // one); gold border above a count of 50.
        int idLib = GM.Instance.player.level.idAnswer[GM.Instance.player.level.numAnswerRight] + 1;

        int index = Game.libraryT.key.IndexOf(idLib);
        if (index > -1 && Game.libraryT.value[index] > 50)
        {
            imgBorder.sprite = GM.Instance.borderGold;
        }

        txtAnswer1.text = GM.Instance.player.level.answer[0];
        txtAnswer2.text = GM.Instance.player.level.answer[1];
        txtAnswer3.text = GM.Instance.player.level.answer[2];
        txtAnswer4.text = GM.Instance.player.level.answer[3];

        // A counter set to 2 on purchase locks the hint and is decremented once per Start, so a
        // bought hint stays locked for the next two questions.
        if (GM.Instance.useHint1 > 0)
        {
            hintButton1.GetComponent<Animator>().Play("RedHint");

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
    }

    /// <summary>
    /// The cooldown gate runs before the sound, so a locked hint does nothing at all.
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

        // The flag is set before the star check and cleared on failure, so a player short of stars
        // can try again.
        if (hintUse)
            return;
        hintUse = true;

        // The three wrong indexes are shuffled; the first entries choose which wrong answers the
        // hint affects.
        List<int> _listID = new List<int>();
        for (int i = 0; i < 4; i++)//сохранили список номеров для скрытия
        {
            if (i != GM.Instance.player.level.numAnswerRight)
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
                    // Removes two of the three wrong answers, leaving the right one and one wrong
                    // one.
                    HideButton(_listID[0]);
                    HideButton(_listID[1]);
                    GM.Instance.AddStars(-1 * CONST.PRICE_HINT1);
                    // Game.useHints records each bought hint number in order of purchase.
                    Game.useHints.Add(1);
                    GM.Instance.useHint1 = 2;
                }
                else
                {
                    // Short of stars: only hintUse is cleared and no menu opens, unlike the
                    // single-player screen.
                    hintUse = false;
                }
                break;

            case 2:
                if (GM.Instance.user.stars >= CONST.PRICE_HINT2)
                {
                    hintButton2.GetComponent<Animator>().Play("RedHint");
                    // Marks one random wrong answer with the NoCorrect animation; that button
                    // stays clickable.
                    RedButton(_listID[0]);
                    GM.Instance.AddStars(-1 * CONST.PRICE_HINT2);
                    Game.useHints.Add(2);
                    GM.Instance.useHint2 = 2;
                }
                else
                {
                    hintUse = false;
                }
                break;

            case 3:
                if (GM.Instance.user.stars >= CONST.PRICE_HINT3)
                {
                    hintButton3.GetComponent<Animator>().Play("RedHint");
                    // GetAnswer consumes doubleShot on the next pick.
                    doubleShot = true;
                    GM.Instance.AddStars(-1 * CONST.PRICE_HINT3);
                    Game.useHints.Add(3);
                    GM.Instance.useHint3 = 2;
                }
                else
                {
                    hintUse = false;
                }
                break;
        }
       
        // Only paid hints are counted.
        if (hintUse)
            Game.hintsRound++;
    }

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
        // With doubleShot, a wrong first pick leaves input open for one more pick; a right pick
        // always locks it.
        if(!doubleShot || numAnswer == GM.Instance.player.level.numAnswerRight)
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


        if (numAnswer == GM.Instance.player.level.numAnswerRight)//right button
        {
            _anim.GetComponent<Animator>().Play("Green");
            responseRight = true;

            // The speed score comes from the online header's levelTime: up to 5 seconds gives 3,
            // over 5 up to 10 gives 2, slower gives 1.5.
            float _time = GM.Instance.headerOnline.levelTime;
            float _add_score;

            if(_time <= 5) {
                _add_score = 3;
            } else if(_time > 5 && _time <= 10) {
                _add_score = 2;
            } else {  
                _add_score = 1.5f;
            }
            float _multiplier;
            // When rank1 is at least rank2 the multiplier is fixed at 1.2. Otherwise it is 1 plus
            // a tenth of the rank gap. Example: an answer at 7 seconds scores 2; with rank1 2 and
            // rank2 5 the multiplier is 1.3, adding 2.6 to onlineStars.
            if (GM.Instance.bot.rank1 >= GM.Instance.bot.rank2)
            {
                _multiplier = 1.2f;
            } else
            {
                _multiplier = ((GM.Instance.bot.rank2 - GM.Instance.bot.rank1)/10f) + 1;
            }

            GM.Instance.onlineStars += (_add_score * _multiplier);
        }
        else
        {
            _anim.GetComponent<Animator>().Play("Red");
            responseRight = false;

            // Under doubleShot, a wrong pick does not reveal the correct answer.
            if(!doubleShot)
            switch (GM.Instance.player.level.numAnswerRight)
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

        // Waits one second so the answer animation plays; after a wrong pick spent on doubleShot
        // nothing is scheduled.
        if (!doubleShot || responseRight)
            Invoke("NextLevel", 1f);

        // Any pick uses up doubleShot, so the next pick follows the normal rules.
        doubleShot = false;
    }

    private void NextLevel()
    {
        // Incremented for every decided answer here, right or wrong, before the result is
        // reported.
        Game.numRightAnswers++;
        if (responseRight)
        {
            // Library id is the right answer's idAnswer entry plus one, the same id Start checks
            // for the gold border.
            Data.AddToLibrary(GM.Instance.player.level.idAnswer[GM.Instance.player.level.numAnswerRight] + 1);
            GM.Instance.player.ClientAnswerRight();
        } else
        {
            GM.Instance.player.ClientAnswerWrong();
        }
    }

    public void GameOver()
    {
        // Clears GM.Instance.act before choosing the menu. A tie in wrong answers counts as a
        // loss, and a myNumP other than 1 or 2 opens no menu.
        GM.Instance.act = false;
        //Won
        if(GM.Instance.player.myNumP == 1)
        {
            if(GM.Instance.player.p1Wrong < GM.Instance.player.p2Wrong)
            {
                //YOU WON!
                GM.Instance.uiManager.Action("OpenMenuOnlineWin");
            } else
            {
                //YOU LOST!
                GM.Instance.uiManager.Action("OpenMenuOnlineLose");
            }
        } else if(GM.Instance.player.myNumP == 2)
        {
            if (GM.Instance.player.p2Wrong < GM.Instance.player.p1Wrong)
            {
                //YOU WON!
                GM.Instance.uiManager.Action("OpenMenuOnlineWin");
            } else
            {
                //YOU LOST!
                GM.Instance.uiManager.Action("OpenMenuOnlineLose");
            }
        }
    }
}
