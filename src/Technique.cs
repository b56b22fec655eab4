/*
 * Serializable holder of technique records, each attribute kept in its own list, with no methods.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Technique : System.Object
{
    public List<int> num;
    public List<string> name;
    public List<string> fileName;
    public List<int> category;
    public List<string> country;
    public List<string> type;
    public List<string> info;
    public List<string> wiki;
}
