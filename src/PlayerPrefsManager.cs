/*
 * Gathers the preference key names and static wrappers over Unity's PlayerPrefs. Booleans are
 * stored as the integers 1 and 0, and dates as the string form of DateTime.ToBinary. While showLog
 * is set, each read is echoed through Debug.LogError.
 */
using System;
using UnityEngine;

public class PlayerPrefsManager
{
    public PlayerPrefsManager()
    {
		
    }
    public const string FirstTimeLog = "FirstTimeLog";

    public const string FirstStartDrawObjectPrefix = "FirstStartDrawingObject_";
    public const string FirstFinishDrawObjectPrefix = "FirstFinishDrawingObject_";

    public const string FirstClickDrawObjectPrefix = "FirstClickDrawObject_";


    public const string FirstClickNPCPrefix = "FirstNPCObject_";
    public const string SFX = "SFX";
    public const string music = "music";
    public const string firstTimePauseMenu = "firstTimePauseMenu";

    public const string tutorialHintFloor = "tutorialHintFloor";
    public const string mapUsedToTravel = "mapUsedToTravel";
    public const string firstClickMap = "firstClickMap";

    public const string tutorialButterflyFinish = "tutorialButterflyDone";

    /// <summary>
    /// Shared by all readers, since it is static; it defaults to off.
    /// </summary>
    public static bool showLog = false;


    /// <summary>
    /// Clears only the three keys below; the first-time, prefix, sound and pause-menu keys are
    /// kept.
    /// </summary>
    public static void ResetGame()
    {
        PlayerPrefs.DeleteKey(tutorialHintFloor);
        PlayerPrefs.DeleteKey(mapUsedToTravel);
        PlayerPrefs.DeleteKey(tutorialButterflyFinish);
    }

    public static bool HasKey(string key)
    {
        bool exists = PlayerPrefs.HasKey(key);
        if (showLog)
        {
            Debug.LogError("Key exists: " + exists);
        }
        return exists;
    }

    /// <summary>
    /// Writes 1 for true and 0 for false, which is the form GetBoolean reads.
    /// </summary>
    public static bool SetBoolean(string key, bool value)
    {
        if (value == true)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
        return false;
    }

    /// <summary>
    /// Only a stored 1 counts as true. A missing key reads as 0 through GetInt's default, so it
    /// gives false.
    /// </summary>
    public static bool GetBoolean(string key)
    {
        int readData = PlayerPrefs.GetInt(key);
        bool value;
        if (readData == 1)
        {
            value = true;
        }
        else
        {
            value = false;
        }
        if (showLog)
        {
            Debug.LogError("Key: " + key + " returns value: " + value);
        }
        return value;
    }

    /// <summary>
    /// Same as GetBoolean, except that a missing key defaults to 1 and so reads as true. It reads
    /// false only once a value other than 1 has been stored.
    /// </summary>
    public static bool GetBooleanSound(string key)
    {
        int readData = PlayerPrefs.GetInt(key, 1);
        bool value;
        if (readData == 1)
        {
            value = true;
        }
        else
        {
            value = false;
        }
        if (showLog)
        {
            Debug.LogError("Key: " + key + " returns value: " + value);
        }
        return value;
    }

    public static bool SetInteger(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        return false;
    }

    public static int GetInteger(string key)
    {
        int value = PlayerPrefs.GetInt(key);
        if (showLog)
        {
            Debug.LogError("Key: " + key + " returns value: " + value);
        }
        return value;
    }

    public static bool SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        return false;
    }

    public static float GetFloat(string key)
    {
        float value = PlayerPrefs.GetFloat(key);
        if (showLog)
        {
            Debug.LogError("Key: " + key + " returns value: " + value);
        }
        return value;
    }

    public static bool SaveString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        return false;
    }

    public static string GetString(string key)
    {
        string value = PlayerPrefs.GetString(key);
        if (showLog)
        {
            Debug.LogError("Key: " + key + " returns value: " + value);
        }
        return value;
    }

    /// <summary>
    /// ToBinary keeps the DateTime's Kind, so GetDate gets back a value of the same kind.
    /// </summary>
    public static bool SetDate(string key,DateTime value)
    {
        PlayerPrefs.SetString(key, value.ToBinary().ToString());
        return false;
    }

    public static bool SetCurrentDate(string key)
    {
        PlayerPrefs.SetString(key, DateTime.Now.ToBinary().ToString());
        return false;
    }

    /// <summary>
    /// The key must hold a string written by SetDate or SetCurrentDate. A missing key returns an
    /// empty string, which Convert.ToInt64 rejects with a FormatException.
    /// </summary>
    public static DateTime GetDate(string key)
    {
        DateTime value = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(key)));
        if (showLog)
        {
            Debug.LogError("Key: " + key + " returns value: " + value);
        }
        return value;
    }
}
