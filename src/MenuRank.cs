/*
 * Shows the title, star reward and image of the user's current rank, then removes the head of
 * GM.Instance.listRank without reading it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuRank : MonoBehaviour {


		public Image imgRank;
		public Text rankTitle;
		public Text rewardedStars;

		void Awake () {
				rankTitle.text = Data.ranks.title[GM.Instance.user.currentRank];
				rewardedStars.text = Data.ranks.rewardStars[GM.Instance.user.currentRank].ToString();

				imgRank.sprite = GM.Instance.art.imgRanks[GM.Instance.user.currentRank];

				GM.Instance.listRank.RemoveAt(0);
		}
}
