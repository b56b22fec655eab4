/*
 * Describes one level: the right answer's index, a file name, and four answer texts with their
 * ids.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
	public int numAnswerRight;
	public string fileName;
	public string[] answer = new string[4];
	public int[] idAnswer = new int[4];
}
