/*
 * Fills the menu's name, avatar, rank title, rank icon and star count from the shared game manager
 * once, when Unity calls Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuWin : MonoBehaviour {

	public Text txtNickName;

	public Image imgAvatar;

	public Text txtRank;

	public Image imgRank;

	public Text getStars;

	void Start () {

		imgAvatar.sprite = GM.Instance.user.imgAvatar;
		txtNickName.text = GM.Instance.user.nickName;
		// The same currentRank indexes both the title table and the rank sprite array, so each
		// needs an entry at that index.
		txtRank.text = Data.ranks.title [GM.Instance.user.currentRank];
		imgRank.sprite = GM.Instance.art.imgRanks [GM.Instance.user.currentRank];
		// The int cast drops any fraction, so 4.7 stars shows as "4".
		getStars.text = ((int)GM.Instance.onlineStars).ToString();
	}

}
