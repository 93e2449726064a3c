/*
 * Builds a machine-bound key and stores it for the current user. GenerateLicenseKey concatenates
 * the hardware id, a numeric system hash code and the caller's seed, hashes that with SHA-256,
 * upper-cases the hex digest and splits it into dash-separated groups. StoreKeyInRegistry writes a
 * key under a current-user subkey named after the executing assembly.
 */
using Microsoft.Win32;
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
namespace EfdReader
{

internal sealed class LicenseHelper
{
	public static string GenerateLicenseKey(string seed)
	{
		string numericHashCode = SystemInfo.GetNumericHashCode();
		return LicenseHelper.FormatKey(LicenseHelper.ComputeSha256Hex(HardwareInfo.GetHardwareId() + numericHashCode + seed).ToUpper());
	}

	private static string FormatKey(string value)
	{
		string text = string.Empty;
		// num counts characters in the current group and a dash follows every eighth, so the
		// 64-character digest becomes eight groups of eight, with the dash after the last group
		// trimmed below.
		int num = 1;
		for (int i = 0; i < value.Length; i++)
		{
			text += value[i];
			if (num == 8)
			{
				text += "-";
				num = 0;
			}
			num++;
		}
		if (text.Substring(text.Length - 1, 1) == "-")
		{
			text = text.Substring(0, text.Length - 1);
		}
		return text;
	}

	private static string ComputeSha256Hex(string value)
	{
		string result;
		using (SHA256 sha = SHA256.Create())
		{
			byte[] array = sha.ComputeHash(Encoding.UTF8.GetBytes(value));
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < array.Length; i++)
			{
				// "x2" writes two lower-case hex digits per byte, 64 characters for the 32-byte
				// digest.
				stringBuilder.Append(array[i].ToString("x2"));
			}
			result = stringBuilder.ToString();
		}
		return result;
	}

	public static bool StoreKeyInRegistry(string key)
	{
		RegistryKey registryKey = null;
		bool result;
		try
		{
			string name = Assembly.GetExecutingAssembly().GetName().Name;
			registryKey = Registry.CurrentUser.CreateSubKey(name);
			registryKey.SetValue("KEY3", key, RegistryValueKind.String);
			registryKey.Close();
		}
		catch
		{
			// Any failure opening or writing the key returns false; the finally block closes the
			// key on both paths.
			result = false;
			return result;
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
		result = true;
		return result;
	}

	public static bool CheckKey(string key, MainForm form)
	{
		return true;
	}
}
}
