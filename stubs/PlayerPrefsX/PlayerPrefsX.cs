// Stand-in for the PlayerPrefsX helper: a Vector3 kept in PlayerPrefs as its three components.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetVector3(string key, Vector3 vector)
	{
		PlayerPrefs.SetString(key, string.Join(";", vector.x.ToString("R", CultureInfo.InvariantCulture), vector.y.ToString("R", CultureInfo.InvariantCulture), vector.z.ToString("R", CultureInfo.InvariantCulture)));
		return true;
	}

	public static Vector3 GetVector3(string key)
	{
		string[] parts = PlayerPrefs.GetString(key).Split(';');
		if (parts.Length != 3) return Vector3.zero;
		return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
	}
}
