/*
 * Wraps Unity PlayerPrefs and saves after every write. Ints and longs are stored as strings under
 * a key prefixed with the key's hash code, with a value of the form hash, '$', number. They are
 * read back by parsing the text after the first '$'. Strings are stored under the plain key, so
 * they do not share entries with the numeric values. Reset wipes every PlayerPrefs entry, not just
 * the ones written here.
 */
using UnityEngine;

public static class KTPlayerPrefs
{
	public static void SetInt(string key, int val)
	{
		// Saving right after each write flushes the value to storage at once, instead of waiting
		// for the application to quit.
		PlayerPrefs.SetString(GetKey(key), GetValue(val));
		PlayerPrefs.Save();
	}

    public static int GetInt(string key)
    {
        // A key that was never set reads back as 0, as does any stored text with nothing after a
        // '$' that parses as an int.
        return GetActualValue(key);
    }

    public static void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
        PlayerPrefs.Save();
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

	public static void SetLong(string key, long val)
	{
		PlayerPrefs.SetString(GetKey(key), GetLongValue(val));
		PlayerPrefs.Save();
	}

    public static long GetLong(string key)
    {
        return GetActualLongValue(key);
    }

    public static void Reset()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
    
    //###############   PRIVATE  FUNC   #################
    private static int GetActualValue(string key)
    {
        string val = PlayerPrefs.GetString(GetKey(key));
        if (val != null)
        {
            // For the int 42, the stored text is "42$42", because an int's hash code is the value
            // itself. Splitting it gives ["42", "42"], and index 1 parses back to 42.
            string[] valArray = val.Split(new char[] { '$' });
            if (valArray.Length > 1)
            {
                string strVal = valArray[1];
                int intVal = 0;
                // If parsing fails, intVal is left at 0, and that 0 is returned.
                int.TryParse(strVal, out intVal);
                return intVal;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }

	private static long GetActualLongValue(string key)
	{
		string val = PlayerPrefs.GetString(GetKey(key));
		if (val != null)
		{
			string[] valArray = val.Split(new char[] { '$' });
			if (valArray.Length > 1)
			{
				string strVal = valArray[1];
				long longVal = 0;
				long.TryParse(strVal, out longVal);
				return longVal;
			}
			else
			{
				return 0;
			}
		}
		else
		{
			return 0;
		}
	}
    
    private static string GetKey(string key)
    {
        var theKey = string.Empty;
        // The stored key is the decimal hash code of the key followed by the key itself.
        theKey = string.Empty + key.GetHashCode() + key;
        return theKey;
    }

    private static string GetValue(int val)
    {
        var theVal = string.Empty;
        theVal = string.Empty + val.GetHashCode() + "$" + val;
        return theVal;
    }

	private static string GetLongValue(long val)
	{
		var theVal = string.Empty;
		theVal = string.Empty + val.GetHashCode() + "$" + val;
		return theVal;
	}
}
