/*
 * Runs a match against a bot. StartBotGame charges the entry price, picks a bot suited to the
 * player's rank, fills the Enemy display and starts the first level. Player 1 is the user and
 * player 2 is the bot, which answers through a delayed Invoke. CmdSetAnswer moves to the next
 * level once both answer counts are equal, and TimeOut charges a wrong answer to a side that has
 * not answered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bot : MonoBehaviour
{
	public string playerName1;
	public string playerName2;
	public int rank1;
	public int rank2;

	public bool isAnswer1;
	public bool isAnswer2;
	public bool isAnswerWrong1;
	public bool isAnswerWrong2;

	public int p1Answers;
	public int p2Answers;
	public int p1Wrong;
	public int p2Wrong;

	public Level level;
	public Sprite imgAvatar1;
	public Sprite imgAvatar2;

	public int botId;
	public int time;

	/// <summary>
	/// Collects the indices of bots whose minL to maxL range contains the player's current rank,
	/// shuffles them and takes the first. At least one bot must match, or listTemp[0] throws.
	/// </summary>
	void GetBotId()
	{
		List<int> listTemp = new List<int> ();
		for(int i=0;i<GM.Instance.botsInfo.num.Count;i++)
		{
			if(GM.Instance.user.currentRank>=GM.Instance.botsInfo.minL[i] && GM.Instance.user.currentRank<=GM.Instance.botsInfo.maxL[i])
			{
				listTemp.Add (i);
                Debug.Log(i);
			}
		}
        Game.Shuffle(listTemp);
        botId = listTemp[0];
    }

    public void StartBotGame()
	{
		GM.Instance.AddStars (-CONST.GAME_PRICE_ONLINE);
		GM.Instance.onlineStars = 0;

		GetBotId ();

		imgAvatar1 = GM.Instance.user.imgAvatar;
		imgAvatar2 = Resources.Load<Sprite>("Bots/" + GM.Instance.botsInfo.photo[botId]);

		playerName1 = GM.Instance.user.nickName;
		playerName2 = GM.Instance.botsInfo.name[botId];
		rank1 = GM.Instance.user.currentRank;
		rank2 = GM.Instance.botsInfo.rank[botId];

		Enemy.imgAvatar = imgAvatar2;
		Enemy.txtNickName = playerName2;
		Enemy.txtRank = Data.ranks.title[rank2];
		Enemy.imgRank = GM.Instance.art.imgRanks[rank2];

		p1Answers = 0;
		p2Answers = 0;
		p1Wrong = 0;
		p2Wrong = 0;

		NewLevel ();
	}

    void NewLevel()
	{
		isAnswer1 = false;
		isAnswer2 = false;
		isAnswerWrong1 = false;
		isAnswerWrong2 = false;

		Game.NewLevel ();

		level = new Level ();
		level = Game.level;

		GM.Instance.NewStartTime ();
		GM.Instance.uiManager.LoadScene ("GameBot");

		// The bot answers after a random 0.3 to 13 seconds. An answer still pending from a level that
		// timed out is cancelled, so the bot answers once a level.
		CancelInvoke ();
		Invoke ("AnswerBot", Random.Range(0.3f,13));
    }

    void AnswerBot()
	{
		// Random.Range with ints returns 0 to 99, so chance is a percentage. With chance 70, the
		// values 0 to 69 (70 of 100) give a right answer.
		if (Random.Range(0,100) < GM.Instance.botsInfo.chance[botId])
		{
			AnswerRight (2);
		}
		else
		{
			AnswerWrong (2);
		}
	}

	public void AnswerRight(int myNumP)
	{
		CmdSetAnswer (false, myNumP);
	}

	public void AnswerWrong(int myNumP)
	{
		CmdSetAnswer (true, myNumP);
	}

	void CmdSetAnswer(bool wrong, int numP)
	{
		if (numP == 1)
		{
			if (wrong)
			{
				p1Wrong++;
				isAnswerWrong1 = true;
			}
			p1Answers++;
			isAnswer1 = true;
		}
		else if (numP == 2)
		{
			if (wrong)
			{
				p2Wrong++;
				isAnswerWrong2 = true;
			}
			p2Answers++;
			isAnswer2 = true;
		}
		// Equal counts mean both sides have answered the current level. If both were wrong, the
		// wrong counts are taken back, so a question both miss counts against neither.
		if (p1Answers == p2Answers)
		{
			if (isAnswerWrong1 && isAnswerWrong2)
			{
				p1Wrong--;
				p2Wrong--;
			}
			else
			{
				SoundAnswer ();
			}
			NewLevel ();
		}
	}

	void SoundAnswer()
	{
		if(isAnswerWrong1)
		{
			GM.Instance.audioManager.Play ("SoundRedLampPlayer");
		}
		else if(isAnswerWrong2)
		{
			GM.Instance.audioManager.Play ("SoundRedLampEnemy");
		}
	}

	public void TimeOut()
	{
		// The side that is behind gets a wrong answer, which evens the counts and moves on. With
		// equal counts neither side answered, and the level is simply replaced.
		if(p1Answers < p2Answers)
		{
			CmdSetAnswer (true, 1);
		}
		else if(p2Answers < p1Answers)
		{
			CmdSetAnswer (true, 2);
		}
		else
		{
			NewLevel ();
		}
	}

	void Update()
	{
		if (isAnswer1 && isAnswer2)
		{
			NewLevel ();
		}
	}

	public void GameOverLose()
	{
		GM.Instance.uiManager.Action ("OpenMenuOnlineLose");
	}

	public void GameOverWin()
	{
		Debug.Log ("GameOverWin");
		GM.Instance.uiManager.Action ("OpenMenuOnlineWinExit");
	}
}
