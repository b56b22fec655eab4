/*
 * Registers with GM as the library screen's header and shows the current star balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderLibrary : MonoBehaviour {

    public Text txtStars;

    // Use this for initialization
    void Start () {

        GM.Instance.headerLibrary = this;

        //Stars
        ShowStarsH();
    }

    public void ShowStarsH()
    {
        txtStars.text = GM.Instance.user.stars.ToString();
    }
}
