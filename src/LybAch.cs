/*
 * Per-type and per-country counters; Data.MaxTanks and CheckLyb leave index 0 unused.
 */
using UnityEngine;

[System.Serializable]
public class LybAch
{
	public int[] type = new int[4];
	public int[] country = new int[9];
}
