/*
 * Declares two logic-free data holders whose public fields are all lists: one for rank entries and
 * one for bot entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// System.Serializable lets Unity's serializer and JsonUtility populate these public list fields.
/// </summary>
[System.Serializable]
public class Ranks{
    public List<int> id;
    public List<int> winPoints;
    public List<int> rewardStars;
    public List<string> title;    
}

[UnityEngine.SerializeField]
public class BotsInfo{
    
    public List<int> num;
    public List<int> minL;   //min_level
    public List<int> maxL;   //max_level
    public List<int> rank;
    public List<string> name;
    public List<string> photo;
    public List<int> chance;   
    
}
