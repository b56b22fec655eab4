/*
 * Shows the header for a match against a bot: both players' names, avatars and ranks, up to three
 * red bulbs per side for wrong answers, and a countdown bar. While GM.Instance.act is true, Update
 * measures the time since GM.Instance.startTime and shrinks the bar. Past CONST.TIME_MAX it clears
 * act and reports a timeout to the bot; past TIME_MAX plus TIME_DISCONNECT it opens the
 * disconnect-loss menu. ShowInfo ends the game once either side reaches three wrong answers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HeaderBot : MonoBehaviour {

    public GameObject buttonBack;
    //P1
    public Text txtNickName1;
    public Image avatar1;
    public Image[] BulbP1;
    public Image rankP1;
    public Text txtStars;
    //P2
    public Text txtNickName2;
    public Image avatar2;
    public Image[] BulbP2;
    public Image rankP2;
    public Image progressBar;

    /// <summary>
    /// Seconds since GM.Instance.startTime, recomputed each frame while act is true.
    /// </summary>
    public float levelTime;
    private float scale = 1;

    // Update is called once per frame
    void Update ()
    {
        if (!GM.Instance.act)
            return;

        levelTime = (float)(DateTime.UtcNow - GM.Instance.startTime).TotalSeconds;

        // Once act is cleared at TIME_MAX, Update returns early, so this branch runs only when the
        // first frame past TIME_MAX is already past both limits.
        if (levelTime > CONST.TIME_MAX + CONST.TIME_DISCONNECT)
        {
            GM.Instance.act = false;
            Debug.Log("GAMEOVER!");
            GM.Instance.uiManager.Action("OpenMenuOnlineLoseDisconnect");
        }
        else
        {
            // Bar height is the remaining fraction of TIME_MAX, clamped at 0; halfway through the
            // time, the scale is 0.5.
            scale = 1.0f - ((float)levelTime / (float)CONST.TIME_MAX);
            if (scale < 0)
                scale = 0;
            progressBar.transform.localScale = new Vector2(1f, scale);

            if (levelTime > CONST.TIME_MAX)
            {
                GM.Instance.act = false;
                GM.Instance.bot.TimeOut();
            }
        }
    }

    // Use this for initialization
    void Start () {
        // Setting act here starts the clock in Update.
        GM.Instance.act = true;
        GM.Instance.headerBot = this;


        ShowStarsH();
        ShowInfo();
    }

    public void ShowInfo()
    {
        txtNickName1.text = GM.Instance.user.nickName;
        txtNickName2.text = Enemy.txtNickName;

        avatar1.sprite = GM.Instance.user.imgAvatar;
        avatar2.sprite = Enemy.imgAvatar;

        rankP1.sprite = GM.Instance.art.imgRanks[GM.Instance.user.currentRank];
        rankP2.sprite = Enemy.imgRank;


        //Update bulbs
        if(GM.Instance.bot.p1Wrong > 0)
        {
            BulbP1[0].sprite = GM.Instance.art.bulbRed;
        }
        if (GM.Instance.bot.p1Wrong > 1)
        {
            BulbP1[1].sprite = GM.Instance.art.bulbRed;
        }
        if (GM.Instance.bot.p1Wrong > 2)
        {
            BulbP1[2].sprite = GM.Instance.art.bulbRed;
        }

        if (GM.Instance.bot.p2Wrong > 0)
        {
            BulbP2[0].sprite = GM.Instance.art.bulbRed;
        }
        if (GM.Instance.bot.p2Wrong > 1)
        {
            BulbP2[1].sprite = GM.Instance.art.bulbRed;
        }
        if (GM.Instance.bot.p2Wrong > 2)
        {
            BulbP2[2].sprite = GM.Instance.art.bulbRed;
        }

        // Three wrong answers on either side end the game; act is cleared first so the timer
        // stops.
        if(GM.Instance.bot.p1Wrong >= 3 || GM.Instance.bot.p2Wrong >= 3)
        {
            GM.Instance.act = false;
            GM.Instance.gameBot.GameOver();
        }
    }

    public void ShowStarsH()
    {
        txtStars.text = GM.Instance.user.stars.ToString();
    }

    public void Escape()
    {
        GM.Instance.audioManager.Play("SoundButton");
        GM.Instance.uiManager.Escape();
    }
}
