/*
 * Shows the first queued achievement and removes it from the queue. Titles are read at id - 1,
 * images at id.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAch : MonoBehaviour {

		public Text title;
		public Image imgAch;

	void Start () {
				Debug.Log(GM.Instance.listAch.Count);

				title.text = GM.Instance.achInfo.title[GM.Instance.listAch[0]-1];
				imgAch.sprite = GM.Instance.art.imgAch[GM.Instance.listAch[0]];		

				GM.Instance.listAch.RemoveAt(0);
		}

}
