/*
 * Shows the opponent's avatar, nickname and rank, copied from the static Enemy fields when the
 * menu starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLose : MonoBehaviour {

		//info
		public Text txtNickName;
		public Image imgAvatar;
		public Text txtRank;
		public Image imgRank;
    
		// Use this for initialization
		void Start () {
				imgAvatar.sprite = Enemy.imgAvatar;
				txtNickName.text = Enemy.txtNickName;
				txtRank.text = Enemy.txtRank;
				imgRank.sprite = Enemy.imgRank;
		}


}
