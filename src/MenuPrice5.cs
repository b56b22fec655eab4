/*
 * Awake takes the first id from GM.Instance.listLyb, shows that item's name and image, then
 * removes the id from the list. The ids are 1-based, hence id - 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPrice5 : MonoBehaviour {

		public Image img;
		public Text title;

		public int id;

		void Awake () {
				GM.Instance.mPrice5 = this;

				Debug.Log("N: " + GM.Instance.listLyb[0]);

				id = GM.Instance.listLyb[0];
				title.text = "на " + Game.tItems.name[id - 1];

				StartCoroutine(GM.Instance.LoadTehImg(Game.tItems.fileName[id - 1], (Sprite result)=> 
				{
						img.sprite = result;
				}));

				//remove list
				GM.Instance.listLyb.RemoveAt(0);
		}
	
	}
