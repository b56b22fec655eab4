using System;
using UnityEngine;

/// <summary>
/// Shares a text on VK through its share page.
/// </summary>
public class ShareScreen : MonoBehaviour {

	public void Share(string text)
	{
		Application.OpenURL("https://vk.com/share.php?title=" + Uri.EscapeDataString(text));
	}
}
