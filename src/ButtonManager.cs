using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Plays the click sound and passes this GameObject's name to uiManager.Action. Clicks within one
/// second of the last accepted one are ignored.
/// </summary>
public class ButtonManager : MonoBehaviour, IPointerClickHandler {

	float lastTime;
	public void OnPointerClick(PointerEventData eventData)
	{
		if(Time.time > lastTime + 1.0f)
		{
			GM.Instance.audioManager.Play ("SoundButton");
			GM.Instance.uiManager.Action (name);
		    lastTime = Time.time;
        }
	}
}
