/*
 * Static avatar sprite, nickname, rank text and rank sprite, shared process-wide.
 */
using UnityEngine;
[System.Serializable]
public static class Enemy
{
	public static Sprite imgAvatar;
	public static string txtNickName;
	public static string txtRank;
	public static Sprite imgRank;
}
