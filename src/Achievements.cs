/*
 * Serializable holder of achievement data, kept as four separate lists with no logic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Achievements : System.Object
{
    public List<int> id;
    public List<int> numPos;
    public List<string> title;
    public List<string> description;
}
