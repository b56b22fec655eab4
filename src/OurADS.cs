/*
 * Shows a cross-promotion banner on alternate launches: Start downloads an ad list, LoadADS picks
 * the next entry for another product from counters kept in PlayerPrefs, and LoadImgAds fetches its
 * picture before the panel appears. Both buttons hide the panel, and the green one also opens the
 * chosen entry's link.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;

public class OurADS : MonoBehaviour
{
    public CanvasScaler scaler;
    public Image adsImg;
    public string nameProduct;
    private string uploadURL = ("http://ads.example/ads/OurADS.txt");
    private Texture2D texture;
    private Sprite imgADS;
    public GameObject ads;
    int num;
    int lastId; //не показывать один и тот же баннер
    int numAds;
    public enum Orientation { Vertical = 1, Horisontal };
    public Orientation thisOrientation = Orientation.Vertical;
    OurAdsData data;
    public delegate void LoadPictureCallback(Sprite sprite);
    bool show;

    private void Awake()
    {
        if (show) return;

        ads.SetActive(false);
    }

    private void Start()
    {
        StartCoroutine(LoadJson());
    }

    IEnumerator LoadJson()
    {
        // Retries until the response body is non-empty; the first three bytes are then dropped
        // before UTF-8 decoding.
        WWW www = new WWW(uploadURL);
        yield return www;
        while (www.bytes.Length <= 0)
        {
            www = new WWW(uploadURL);
            yield return www;
        }

        string jsonData = string.Empty;

        if (string.IsNullOrEmpty(www.error))
        {
            jsonData =
           Encoding.UTF8.GetString(www.bytes, 3, www.bytes.Length - 3);
        }

        try
        {
            // If parsing throws, the message is logged and data stays null, so no banner is shown.
            data = JsonUtility.FromJson<OurAdsData>(jsonData);
        }
        catch (System.Exception e)
        {
            if (e.Source != null)
            {
                Debug.Log("Error Json Data");
                Debug.Log(e.Message);
            }
        }

        if (data != null)
        {
            LoadADS();
        }
    }

    private void LoadADS()
    {
        lastId = PlayerPrefs.GetInt("lastId");
        numAds = PlayerPrefs.GetInt("numAds");

        // Only even counts try to show a banner and numAds grows every run: 0 shows, 1 skips, 2
        // shows. If no entry lies past lastId, lastId resets to 0 so the rotation wraps.
        if ((numAds % 2) == 0)
        {
            if (Check() == true)
            {
                ShowADS();
            }
            else
            {
                lastId = 0;
                if (Check() == true)
                {
                    ShowADS();
                }
            }
        }

        numAds++;

        // Counters are saved before the image arrives, so a failed download still advances the
        // rotation.
        Save();
    }

    void ShowADS()
    {
        // num is kept so ButtonGreen opens the link of the banner actually shown.
        num = data.id.IndexOf(lastId);
        StartCoroutine(LoadImgAds(data.imgUrl[num], (Sprite result) =>
        {
            imgADS = result;
            ImgLoaded();
        }));
    }

    public IEnumerator LoadImgAds(string url, LoadPictureCallback callback)
    {
        WWW www = new WWW(url);
        yield return www;
        // The rect reads the texture size after loading, so it spans the loaded image, with a
        // centred pivot.
        texture = new Texture2D(600, 600, TextureFormat.ARGB32, false);
        www.LoadImageIntoTexture(texture);
        var spr = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        callback(spr);
    }

    private bool Check()
    {
        // Takes the first entry in list order whose id is above lastId and whose name differs from
        // nameProduct, and stores that id.
        for (int n = 0; n < data.id.Count; n++)
        {
            if (data.id[n] > lastId)
            {
                if (data.name[n] != nameProduct)
                {
                    lastId = data.id[n];
                    return true;
                }
            }
        }
        return false;
    }

    private void Save()
    {
        PlayerPrefs.SetInt("lastId", lastId);
        PlayerPrefs.SetInt("numAds", numAds);
        PlayerPrefs.Save();
    }

    void ImgLoaded()
    {
        adsImg.sprite = imgADS;
        ads.SetActive(true);
    }

    public void ButtonGreen()
    {
        ads.SetActive(false);
        Application.OpenURL(data.link[num]);
    }

    public void ButtonRed()
    {
        ads.SetActive(false);
    }
}
