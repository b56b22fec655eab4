/*
 * Holds sprite arrays and a clock object as public fields exposed to the Unity inspector, with no
 * logic.
 */
using UnityEngine;

public class ART : MonoBehaviour {
	public Sprite[] imgAch;
	public Sprite[] imgRanks;
	public Sprite bulbRed;
	public Sprite bulbGreen;
	public Sprite bulbGray;
	public Sprite[] icoT;
	public Sprite[] icoP;
	public Sprite[] icoS;
	public GameObject clock;
}
