// Stand-in: Flurry and Countly are not in this build; this interface prints each event with Debug.Log.
using System.Text;
using UnityEngine;

/// <summary>
/// Each method builds one line and writes it with Debug.Log. The Flurry and Countly variants differ
/// only in their prefix, and the Countly variant folds its count and sum into the event-name text.
/// </summary>
public class AnalyticsInterface : MonoBehaviour
{
	public void LogEvent(string eventName, string[] args)
	{
		Print("Analytics: ", eventName, args);
	}

	public void LogEventBegin(string eventName, string[] args)
	{
		Print("Analytics: begin ", eventName, args);
	}

	public void LogEventEnd(string eventName, string[] args)
	{
		Print("Analytics: end ", eventName, args);
	}

	public void LogEventFlurry(string eventName, string[] args)
	{
		Print("Analytics (Flurry): ", eventName, args);
	}

	public void LogEventFlurryBegin(string eventName, string[] args)
	{
		Print("Analytics (Flurry): begin ", eventName, args);
	}

	public void LogEventFlurryEnd(string eventName, string[] args)
	{
		Print("Analytics (Flurry): end ", eventName, args);
	}

	public void LogEventCountly(string eventName, int count, double sum, string[] args)
	{
		Print("Analytics (Countly): ", eventName + " count=" + count + " sum=" + sum, args);
	}

	void Print(string prefix, string eventName, string[] args)
	{
		StringBuilder text = new StringBuilder(prefix).Append(eventName);
		// args are read as name/value pairs: { "level", "3", "won" } prints " level=3 won". A
		// trailing name with no value is printed without "=".
		for (int i = 0; i < args.Length; i += 2)
		{
			text.Append(' ').Append(args[i]);
			if (i + 1 < args.Length)
			{
				text.Append('=').Append(args[i + 1]);
			}
		}
		Debug.Log(text.ToString());
	}
}
