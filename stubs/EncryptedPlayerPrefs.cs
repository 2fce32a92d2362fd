// Stand-in for the EncryptedPlayerPrefs script: values kept in UnityEngine.PlayerPrefs, each with a check built from
// its key, its value and the secret keys; a value whose check fails (edited, or missing) reads as the default.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys = new string[0];

	public static int GetInt(string key, int defaultValue = 0)
	{
		int value = PlayerPrefs.GetInt(key);
		return IsValid(key, value.ToString()) ? value : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(CheckKey(key), Check(key, value.ToString()));
	}

	public static string GetString(string key, string defaultValue = "")
	{
		string value = PlayerPrefs.GetString(key);
		return IsValid(key, value) ? value : defaultValue;
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(CheckKey(key), Check(key, value));
	}

	static bool IsValid(string key, string value)
	{
		return PlayerPrefs.GetString(CheckKey(key)) == Check(key, value);
	}

	static string CheckKey(string key)
	{
		return key + ".check";
	}

	static string Check(string key, string value)
	{
		byte[] data = Encoding.UTF8.GetBytes(key + "\n" + value + "\n" + string.Join("\n", keys));
		return Convert.ToHexString(SHA256.HashData(data));
	}
}
