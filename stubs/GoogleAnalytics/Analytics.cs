// Stand-in for the analytics plug-in: sessions, screens and events are printed, not sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession ()
	{
		Debug.Log ("[analytics] session started");
	}

	public void LogScreen (string title)
	{
		Debug.Log ("[analytics] screen " + title);
	}

	public void LogEvent (EventHitBuilder builder)
	{
		Debug.Log ("[analytics] event " + builder.category + "|" + builder.action + "|" + builder.value);
	}
}

public class EventHitBuilder
{
	internal string category;
	internal string action;
	internal long value;

	public EventHitBuilder SetEventCategory (string eventCategory)
	{
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction (string eventAction)
	{
		action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventValue (long eventValue)
	{
		value = eventValue;
		return this;
	}
}
