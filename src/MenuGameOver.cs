/*
 * Shows the right-answer count and the stars earned, read from static Game fields when the menu
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGameOver : MonoBehaviour {

		public Text numRightAnswers;
		public Text getStarsGameOver;
	
		void Start () {
				numRightAnswers.text = "Верных ответов: " + Game.numRightAnswers.ToString();
				getStarsGameOver.text = Game.getStarsGameOver.ToString();
		}
}
