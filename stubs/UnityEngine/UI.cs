// Stand-in for the Unity UI components that the game's scripts call (UnityEngine.UI, EventSystems,
// Analytics): blank components holding the values the scripts set, for the start to print. A Slider
// calls the handler wired to it when its value changes, as Unity's does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";

		public float preferredHeight { get { return 0; } }

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Slider : Behaviour
	{
		/// <summary>On Value Changed as the scene wires it: a method of a script, called whenever the value changes, from code or from a drag.</summary>
		public MonoBehaviour onValueChangedTarget;
		public string onValueChangedMethod;
		[SerializeField] float current;

		public float value
		{
			get { return current; }
			set
			{
				if (current == value) return;
				current = value;
				if (onValueChangedTarget) onValueChangedTarget.GetType().GetMethod(onValueChangedMethod).Invoke(onValueChangedTarget, null);
			}
		}
	}

	public class ScrollRect : Behaviour { }

	public class CanvasScaler : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		/// <summary>Prints the event; nothing is sent.</summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Console.WriteLine("Analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}");
		}
	}
}
