/*
 * Three serializable data classes without methods, holding integer lists and saved player progress
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

[System.Serializable]
public class Dict : System.Object
{
    /// <summary>
    /// Keys and values live in separate lists; nothing here pairs them.
    /// </summary>
    public List<int> key;
    public List<int> value;
}

[System.Serializable]
public class Ach : System.Object
{
    public List<int> key;
}

[System.Serializable]
public class DataSave : System.Object
{
    public int allStars;
    public int stars;
    public int winPoints;
    public bool noAds;
    public float volume;
    public int allRightAnswer;
    public int onlineWins;
}
