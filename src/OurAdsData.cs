/*
 * Serializable record holding lists of ids, names, links and image URLs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[SerializableAttribute]
public class OurAdsData{
	public List<int> id;
	public List<string> name;
	public List<string> link;
	public List<string> imgUrl;
}
