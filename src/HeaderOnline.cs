/*
 * Drives the header of an online match. It shows both players' names, avatars, ranks and
 * wrong-answer bulbs, and each frame it measures the time since GM.Instance.startTime and shrinks
 * a progress bar toward zero. GM.Instance.act gates all of this, and each ending path in Update
 * and ShowInfo clears it so Update stops working. On timeout both sides start WaitEnd polling, and
 * the server also sends CmdTimeOut. A missing player ends the match as a win by exit, and running
 * past TIME_MAX + TIME_DISCONNECT ends it as a disconnect loss.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HeaderOnline : MonoBehaviour {

		public GameObject buttonBack;
		public Text txtNickName1;
		public Image avatar1;
		public Image[] BulbP1;
		public Image rankP1;

		public Text txtStars;

		public Text txtNickName2;
		public Image avatar2;
		public Image[] BulbP2;
		public Image rankP2;

		public Image progressBar;

		/// <summary>
		/// Seconds since GM.Instance.startTime, recomputed each active frame from the UTC wall
		/// clock rather than from Time.time.
		/// </summary>
		public float levelTime;
		/// <summary>
		/// Number of WaitEnd retries so far; Start resets it to 0.
		/// </summary>
		private int attempts;
		private float scale = 1;

		private void Update() {

				if(GM.Instance.act == false) return;

				// Both startTime and this value are UTC, so the subtraction is not skewed by the
				// local time zone.
				levelTime = (float)(DateTime.UtcNow - GM.Instance.startTime).TotalSeconds;

				// Hard cut: past the round limit plus the disconnect grace, the round is lost to a
				// disconnect even if the timeout exchange never finished.
				if(levelTime > CONST.TIME_MAX + CONST.TIME_DISCONNECT) {
						GM.Instance.act = false;
						Debug.Log("GAMEOVER!");
						GM.Instance.uiManager.Action("OpenMenuOnlineLoseDisconnect");
				//Обрыв соединения
				} else if(GM.Instance.player == null) {
						// A vanished player object means the connection dropped; the round counts
						// as a win by exit.
						GM.Instance.act = false;
						GameOverWinExit();				
				}

				// Checked again because the branches above may have cleared act or found no player
				// this frame.
				if( GM.Instance.player != null && GM.Instance.act ) {
						// Bar height falls linearly from 1 to 0 over TIME_MAX. With TIME_MAX of
						// 30, at 12 s scale is 1 - 12/30 = 0.6; past 30 s it is clamped at 0.
						scale = 1 - levelTime / CONST.TIME_MAX;
						if(scale < 0) scale = 0;

						progressBar.transform.localScale = new Vector2(1, scale);


						// On timeout only the server sends CmdTimeOut. Both sides then poll
						// WaitEnd for the result.
						if(GM.Instance.player.isServer && levelTime > CONST.TIME_MAX) {
								// act must be cleared before WaitEnd, because WaitEnd only re-arms
								// itself while act is false.
								GM.Instance.act = false;							
								WaitEnd();
								GM.Instance.player.CmdTimeOut();

						} else if(GM.Instance.player.isServer == false && levelTime > CONST.TIME_MAX) {
								GM.Instance.act = false;							
								WaitEnd();
						}
				}
		}
	

		/// <summary>
		/// Re-arms itself every 0.5 s while the round is stopped. Once the player is gone (the
		/// connection dropped), or after CONST.TIME_DISCONNECT * 2 tries (about TIME_DISCONNECT
		/// seconds), it gives up and counts a win by exit.
		/// </summary>
		private void WaitEnd() {

				// If act is set back to true, the retry chain stops without reporting a result.
				if(GM.Instance.act == false) {
						if(GM.Instance.player == null || attempts >= CONST.TIME_DISCONNECT * 2) {
								Debug.Log("TimeOutWin");
								GameOverWinExit();
								return;
						} else {
								attempts++;
								Debug.Log(attempts);
								// Invoke by method name reruns this after 0.5 s, which gives two
								// tries per second.
								Invoke("WaitEnd", 0.5f);
						}
				} 
		}

		/// <summary>
		/// Shows the win-by-exit menu, leaves the match through unet and destroys the player
		/// object. It leaves act unchanged, so callers clear act first.
		/// </summary>
		public void GameOverWinExit() {

				Debug.Log("OpenMenuOnlineWinExit");
				GM.Instance.uiManager.Action("OpenMenuOnlineWinExit");			
				GM.Instance.unet.DisconnectMatch();
				Destroy(GM.Instance.player);
		}
	


		/// <summary>
		/// Registers this header on GM so other code can call ShowInfo and ShowStarsH. Setting act
		/// true here starts the timer logic in Update.
		/// </summary>
		void Start () {
				GM.Instance.headerOnline = this;
				GM.Instance.act = true;
				attempts = 0;
	
				if(GM.Instance.player == null) return;

				ShowStarsH();
				ShowInfo();
		}

	
		/// <summary>
		/// Fills in names, avatars and ranks, then paints the bulbs so the local player's mistakes
		/// always show in the BulbP1 row. For example, as player 2 with p2Wrong 2, BulbP1[0] and
		/// BulbP1[1] turn red. Bulbs only ever turn red here and are never reset.
		/// </summary>
		public void ShowInfo() {

				if(GM.Instance.player == null) return;

				//Игрок 1		
				txtNickName1.text = GM.Instance.user.nickName;
				txtNickName2.text = Enemy.txtNickName;

				avatar1.sprite = GM.Instance.user.imgAvatar;
				avatar2.sprite = Enemy.imgAvatar;

				rankP1.sprite = GM.Instance.art.imgRanks[GM.Instance.user.currentRank];
				rankP2.sprite = Enemy.imgRank;			

				//Лампочки
				if(GM.Instance.player.myNumP == 1) {
						if(GM.Instance.player.p1Wrong > 0) BulbP1[0].sprite = GM.Instance.art.bulbRed;
						if(GM.Instance.player.p1Wrong > 1) BulbP1[1].sprite = GM.Instance.art.bulbRed;
						if(GM.Instance.player.p1Wrong > 2) BulbP1[2].sprite = GM.Instance.art.bulbRed;

						if(GM.Instance.player.p2Wrong > 0) BulbP2[0].sprite = GM.Instance.art.bulbRed;
						if(GM.Instance.player.p2Wrong > 1) BulbP2[1].sprite = GM.Instance.art.bulbRed;
						if(GM.Instance.player.p2Wrong > 2) BulbP2[2].sprite = GM.Instance.art.bulbRed;
				} else if(GM.Instance.player.myNumP == 2){
						if(GM.Instance.player.p1Wrong > 0) BulbP2[0].sprite = GM.Instance.art.bulbRed;
						if(GM.Instance.player.p1Wrong > 1) BulbP2[1].sprite = GM.Instance.art.bulbRed;
						if(GM.Instance.player.p1Wrong > 2) BulbP2[2].sprite = GM.Instance.art.bulbRed;

						if(GM.Instance.player.p2Wrong > 0) BulbP1[0].sprite = GM.Instance.art.bulbRed;
						if(GM.Instance.player.p2Wrong > 1) BulbP1[1].sprite = GM.Instance.art.bulbRed;
						if(GM.Instance.player.p2Wrong > 2) BulbP1[2].sprite = GM.Instance.art.bulbRed;
				}

    
				if(GM.Instance.player != null) {					
						// Three wrong answers on either side end the game at once.
						if(GM.Instance.player.p1Wrong >= 3 || GM.Instance.player.p2Wrong >= 3) {
								GM.Instance.gameOnline.GameOver();
								GM.Instance.act = false;

						}
				}

		}

		public void ShowStarsH() {
				txtStars.text = GM.Instance.user.stars.ToString();
		}


		public void Escape() {
				GM.Instance.audioManager.Play("SoundButton");
				GM.Instance.uiManager.Escape();
		}


}
