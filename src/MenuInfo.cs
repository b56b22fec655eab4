/*
 * Detail view for the item picked in InfoPanel.MenuInfoOpen. Each time it is enabled it reads the
 * name, text, image file and wiki link from GM.Instance.infoPanel, loads the image through a
 * coroutine callback and resets the scroll position. ScrollControl keeps the panel between minY
 * and maxY.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuInfo : MonoBehaviour {

		public Image imgTank;
		public Text txtName;
		public Text txtInfo;

		public float minY;
		public float maxY;
		private string url;

		public RectTransform panel;

		void Start () {
				
	}

		void OnEnable() {
				txtName.text = GM.Instance.infoPanel.iName;
				txtInfo.text = GM.Instance.infoPanel.iInfo;

				StartCoroutine(GM.Instance.LoadTehImg(GM.Instance.infoPanel.iFileName, (Sprite result)=> 
				{
						imgTank.sprite = result;
				}));


				url = GM.Instance.infoPanel.iWiki;

				panel.transform.localPosition = new Vector2(0, minY);


				// The limit is how far the text overflows its box, plus 5, with a floor of 150.
				// Text 400 high in a 300 box gives 105, so 150 is used.
				maxY = txtInfo.preferredHeight - txtInfo.rectTransform.rect.size.y + 5;
				if(maxY < 150) maxY = 150;
		}

		public void ScrollControl() {

				if(panel.transform.localPosition.y < minY) {
						panel.transform.localPosition = new Vector2(0, minY);
				}  else if(panel.transform.localPosition.y > maxY) {
						panel.transform.localPosition = new Vector2(0, maxY);
				}
		}

		public void Wiki() {
				Application.OpenURL(url);
		}


}
