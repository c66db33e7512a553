/*
 * Sends custom Unity Analytics events while capping how many go out, by counting each event ID in
 * a shared static dictionary. SendEvent is the entry point: it builds the counter table on first
 * use, formats the parameters, and on the hundredth forwarded event calls SentMaximunAnalytics to
 * report the ten most-called IDs instead. All state is static, so counts are shared by every
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class UnityAnalyticsManager : MonoBehaviour
{
	public static System.DateTime timeOpenApp;
    public static int globalCountEvents;
    public static Dictionary<string, int>	countCallsEvents = null;

    void Awake() {}

    void Start()
    {
        // Records the wall-clock time when this component starts; because the field is static, a
        // later instance's Start overwrites it.
        timeOpenApp = System.DateTime.Now;
    }
	
	void Update() {}

    static void Initialize()
    {
        // Creates one zero counter per UnityAnalytics.ID value below LENGHT, keyed by the enum
        // name, so that SendEvent's indexer can find each known ID.
        countCallsEvents = new Dictionary<string, int>();
        for (int i = 0; i < (int)UnityAnalytics.ID.LENGHT; i++)
        {
            countCallsEvents.Add(((UnityAnalytics.ID)i).ToString(), 0);
        }
    }
	
    public static void SendEvent(GameObject gameObjectOrigin, string eventID, Dictionary<string, object> eventParameters)
    {
        string logText = "Entity [" + gameObjectOrigin.name + "] sent an event [" + FormatEventText(eventID) + "]\n";
        if (countCallsEvents == null)
            Initialize();
        // eventID must equal one of those enum names, or the indexer throws KeyNotFoundException.
        countCallsEvents[eventID] += 1;
        // From an ID's sixteenth call on, the method returns before the global count and before
        // logging, so each ID adds at most 15 to globalCountEvents.
        if (countCallsEvents[eventID] >= 16)
            return;
        globalCountEvents += 1;
        // The 100th counted event is replaced by the summary event; from the 101st on, events are
        // only logged.
        if (globalCountEvents == 100)
            SentMaximunAnalytics();
        else if (globalCountEvents <= 99)
        {
            Dictionary<string, object> formatedDictionary = GetFormatedDictionary(eventParameters);
            logText += "Event respond: " + Analytics.CustomEvent(FormatEventText(eventID), formatedDictionary) + "\n";
            foreach (KeyValuePair<string, object> kv in formatedDictionary)
                logText += "\tParam(" + kv.Key + ": " + kv.Value + ")\n";
        }
        Debug.Log(logText);
    }

    public static void SentMaximunAnalytics()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        string keyToRemove = string.Empty;
        int count = 0;
        // Keeps the ten largest counts: the first ten entries are added directly, and each later
        // one is added before the smallest of the eleven is removed.
        foreach (KeyValuePair<string, int> element in countCallsEvents)
        {
            count += 1;
            if (count == 1)
                parameters.Add(element.Key, element.Value);
            else if (count <= 10)
                parameters.Add(element.Key, element.Value);
            else
            {
                parameters.Add(element.Key, element.Value);
                keyToRemove = GetMinValueKey(parameters);
                parameters.Remove(keyToRemove);
            }
        }

        Dictionary<string, object> formatedDictionary = GetFormatedDictionary(parameters);

        Debug.LogError("Max Unity Analytics calls limit reached.");
        string logText = "Sent an event [" + FormatEventText(UnityAnalytics.ID.Limit_100_Calls_Reached.ToString()) + "]\n";
        logText += "Event respond: " + Analytics.CustomEvent(FormatEventText(UnityAnalytics.ID.Limit_100_Calls_Reached.ToString()), formatedDictionary) + "\n";
        foreach (KeyValuePair<string, object> kv in formatedDictionary)
            logText += "\tParam(" + kv.Key + ": " + kv.Value + ")\n";
        Debug.Log(logText);
    }

    private static string GetMinValueKey(Dictionary<string, object> dictionary)
    {
        bool init = true;
        string key = string.Empty;
        // On ties, the first entry enumerated keeps the key because the comparison is strict;
        // values must be boxed ints or the casts throw.
        foreach (KeyValuePair<string, object> element in dictionary)
        {
            if (init)
            {
                init = false;
                key = element.Key;
            }
            else if ((int)element.Value < (int)dictionary[key])
                key = element.Key;
        }
        return key;
    }

    private static Dictionary<string, object> GetFormatedDictionary(Dictionary<string, object> dictionary)
    {
        Dictionary<string, object> formatedDictionary = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> kv in dictionary)
        {
            if (kv.Value is string)
            {
                formatedDictionary.Add(kv.Key, FormatEventText((string)kv.Value));
            }
            else if (kv.Value is float)
            {
                float value = (float)kv.Value;
                // Rounds to four decimals: 1.234567 becomes 12345.67, rounds to 12346, then
                // 1.2346.
                value = Mathf.Round(value * 10000.0f) / 10000.0f;
                formatedDictionary.Add(kv.Key, value);
            }
            else
                formatedDictionary.Add(kv.Key, kv.Value);
        }
        return formatedDictionary;
    }

    public static string FormatEventText(string text)
    {
        // Turns enum names such as Limit_100_Calls_Reached into words separated by spaces.
        return text.Replace('_', ' ');
    }
}
