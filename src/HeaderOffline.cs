/*
 * Shows the single-player header. A logged-in user gets the star balance, avatar, nickname and
 * rank title and image; anyone else gets the logged-out panel instead. The back button stays
 * visible only in the GameOffline scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class HeaderOffline : MonoBehaviour {

    public GameObject buttonBack;
    public Text txtStars;
    public Text txtNickName;
    public Text txtRank;
    public GameObject LoggedIn;
    public GameObject LoggedOut;
    public Image AvatarIn;

    public Image imgRank;
	// Use this for initialization
	void Start () {

        // Hides the back button in every scene except GameOffline.
        if (SceneManager.GetActiveScene().name != "GameOffline")
            buttonBack.SetActive(false);

        GM.Instance.headerOffline = this;

        ShowStarsH();
        ShowInfo();
    }
	

    public void ShowInfo()
    {
        if (GM.Instance.user.isUserLoggedIn)
        {
            AvatarIn.sprite = GM.Instance.user.imgAvatar;
            txtNickName.text = GM.Instance.user.nickName;
            // currentRank indexes both Data.ranks.title and art.imgRanks, so both need an entry
            // for every rank.
            txtRank.text = Data.ranks.title[GM.Instance.user.currentRank];
            imgRank.sprite = GM.Instance.art.imgRanks[GM.Instance.user.currentRank];
            LoggedIn.SetActive(true);
            LoggedOut.SetActive(false);
        } else
        {
            LoggedIn.SetActive(false);
            LoggedOut.SetActive(true);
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
