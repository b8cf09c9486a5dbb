/*
 * Reads, writes and removes application settings in the registry, under
 * SOFTWARE\developer\application\key in HKLM or HKCU depending on Access, and reads them from a
 * name:value INI file when Source is not the registry. All state is static and shared: each public
 * call first assigns KeyName, which rebuilds sAppKey, and the private registry helpers then use
 * sAppKey and the current access. With FallbackToLocal on and Access set to Global, a failed
 * registry operation is retried once in the user hive, with access switched to User for that call
 * and restored afterwards.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using System.IO;

namespace SyvoLia.Core.Settings
{
	/// <summary>
	/// Settings container for easy constant config storage
	/// Makes it possible to store values in Registry or INI-file 
	/// on a user or machine level... 
	/// </summary>
	public static class SettingsRepository
	{
		#region "Static class variables"
		/// <summary>
		/// developer and application build the registry path, and application alone names the INI
		/// file.
		/// </summary>
		private static string developer = "SyvoLia";
		private static string application = "SMApp";
		/// <summary>
		/// Path used by the registry helpers; it only changes when a Developer, Application or
		/// KeyName setter runs, and Read, Write and Remove always set KeyName before using it.
		/// </summary>
		private static string sAppKey = "";
		private static string keyName = "";
		private static AccessType access = AccessType.User;
		private static SourceType source = SourceType.Registry;
		/// <summary>
		/// If this switch is on, the machine will also look in local user registry to find setting values.
		/// On write setting, it will write to the local user if not access is pormitted to global store
		/// </summary>
		private static bool fallbackToLocal = false;
		#endregion "Static class variables"

		/// <summary>
		/// The path to where the values will be stored, with current settings
		/// </summary>
		public static string FullRegistryPath
		{
			get
			{
				// Leaves out the key name that the last call appended to sAppKey, and gives null
				// when the source is not the registry.
				if (source == SourceType.Registry)
					return "SOFTWARE\\" + developer + "\\" + application + "\\";
				else
					return null;
			}
		}
		/// <summary>
		/// Name of the developer company - used only if source is set to Registry
		/// </summary>
		public static string Developer
		{
			get { return developer; }
			set
			{
				developer = value;
				// Rebuilding here drops any key name part until the next KeyName assignment.
				sAppKey = "SOFTWARE\\" + developer + "\\" + application + "\\";
			}
		}
		/// <summary>
		/// Name of the application - used only if source is set to Registry
		/// </summary>
		public static string Application
		{
			get { return application; }
			set
			{
				application = value;
				sAppKey = "SOFTWARE\\" + developer + "\\" + application + "\\";
			}
		}
		/// <summary>
		/// Internal use only: Name of the app key (sub section within the HKLM/HKCU
		/// </summary>
		private static string KeyName
		{
			get { return keyName; }
			set
			{
				keyName = value;
				sAppKey = "SOFTWARE\\" + developer + "\\" + application + "\\";
				// E.g. key "Paths" gives SOFTWARE\developer\application\Paths\; a null or empty
				// key leaves the application path itself.
				if (!string.IsNullOrEmpty(keyName))
					sAppKey = sAppKey + keyName + "\\";
			}
		}
		/// <summary>
		/// Type of access - User or Global, used only if source is set to Registry
		/// </summary>
		public static AccessType Access { get { return access; } set { access = value; } }
		/// <summary>
		/// Get or set where to store/read the values from. 
		/// Registry: Store on the registry using Access setting for MachineWide or User store
		/// Ini: Store in an ini file located in a specific directory
		/// </summary>
		public static SourceType Source { get { return source; } set { source = value; } }
		/// <summary>
		/// If the settings are stored in the global registry store, give access to the local user registry if we get an access violation
		/// </summary>
		public static bool FallbackToLocal { get { return fallbackToLocal; } set { fallbackToLocal = value; } }

		/// <summary>
		/// Public function for reading settings 
		/// </summary>
		/// <param name="key">Name of registry key if SourceType is Registry</param>
		/// <param name="valueName">Name of the actual value</param>
		/// <param name="defaultValue">Default value if no previous value is set</param>
		/// <returns>Stored value or DefaultValue if no previous value was stored</returns>
		public static object Read(string key, string valueName, object defaultValue)
		{
			object val = null;
			bool error = false;

			KeyName = key;
			if (source == SourceType.Registry)
			{
				// error is true only when the registry threw; a value that does not exist returns
				// null with no error, so it goes straight to defaultValue without the user-hive
				// retry.
				val = ReadRegistry(valueName, out error);

				if (fallbackToLocal)
				{
					if (error && access == AccessType.Global)
					{
						// access is static, so it is swapped for the retry and restored so that
						// later calls still use the global hive.
						AccessType temp = access;
						access = AccessType.User;
						val = ReadRegistry(valueName, out error);
						access = temp;
					}
				}
			}
			else
				val = ReadIniFile(valueName);
			// A value that is not stored (no registry value, no INI file or line) gives defaultValue.
			if (val == null)
				val = defaultValue;
			return val;
		}
		/// <summary>
		/// Public function for writing settings 
		/// </summary>
		/// <param name="key">Name of registry key if SourceType is Registry</param>
		/// <param name="valueName">Name of the actual value</param>
		/// <param name="value">The value to store</param>
		public static void Write(string key, string valueName, object value)
		{
			bool success = false;

			KeyName = key;
			if (source == SourceType.Registry)
			{
				success = WriteRegistry(valueName, value);

				if (fallbackToLocal)
				{
					// Retries in the user hive only when the global write failed, for instance
					// when the HKLM key cannot be opened or created for writing.
					if (!success && access == AccessType.Global)
					{
						AccessType temp = access;
						access = AccessType.User;
						success = WriteRegistry(valueName, value);
						access = temp;
					}
				}
			}
		}
		/// <summary>
		/// Remove values from storage
		/// </summary>
		/// <param name="key">Name of registry key if SourceType is Registry</param>
		/// <param name="valueName">Name of the actual value</param>
		public static void Remove(string key, string valueName)
		{
			bool success = false;

			KeyName = key;
			if (source == SourceType.Registry)
			{
				success = RemoveFromRegistry(valueName);

				if (fallbackToLocal)
				{
					// A failed removal in the global hive, including removing a value that is not
					// there, leads to a second attempt in the user hive.
					if (!success && access == AccessType.Global)
					{
						AccessType temp = access;
						access = AccessType.User;
						success = RemoveFromRegistry(valueName);
						access = temp;
					}
				}
			}
		}

		/// <summary>
		/// Reads value from the registry by name
		/// </summary>
		/// <param name="valueName">Name of parameter</param>
		/// <param name="error">Flag indicating there were no access to the registry path</param>
		/// <returns>The object - or null if the function could not read the value</returns>
		private static object ReadRegistry(string valueName, out bool error)
		{
			error = false;
			// Global maps to HKEY_LOCAL_MACHINE and User to HKEY_CURRENT_USER.
			RegistryKey BaseKey = (access == AccessType.Global) ? Registry.LocalMachine : Registry.CurrentUser;
			RegistryKey k = BaseKey.OpenSubKey(sAppKey);

			try
			{
				// Reading creates the key when it is missing, so the first read leaves an empty
				// key behind; in HKLM this can throw without write rights, which sets error.
				if (k == null) // doesn't exist
					k = BaseKey.CreateSubKey(sAppKey); // create value

				object val = k.GetValue(valueName);
				if (val != null)
					return val; // return found value
			}
			catch (Exception ex)
			{
				// the error flag is set to tell the caller that the registry can't be reached
				// this may indicate that we need to elevate the user to Administrator level to store the settings given in "Global" mode
				string err = ex.Message;
				error = true;
			}
			finally
			{
				if (k != null)
					k.Close();
			}
			return null;
		}
		/// <summary>
		/// Writes a key to the registry
		/// </summary>
		/// <param name="valueName">Name of parameter</param>
		/// <param name="value">Value of parameter</param>
		/// <returns>Return false if the write do not succeed</returns>
		private static bool WriteRegistry(string valueName, object value)
		{
			bool success = true;
			RegistryKey BaseKey = (access == AccessType.Global) ? Registry.LocalMachine : Registry.CurrentUser;
			RegistryKey k = BaseKey.OpenSubKey(sAppKey, RegistryKeyPermissionCheck.ReadWriteSubTree);

			try
			{
				if (k == null) // doesn't exist
					k = BaseKey.CreateSubKey(sAppKey); // create it

				// RegistryKey.SetValue picks the registry kind from the .NET type, e.g. int as
				// DWord and string as String; other types are stored as their ToString text.
				k.SetValue(valueName, value); // set value
			}
			catch (Exception ex)
			{
				string err = ex.Message;
				success = false;
			}
			finally
			{
				if (k != null)
					k.Close();
			}
			return success;
		}
		/// <summary>
		/// Removes a key from the registry
		/// </summary>
		/// <param name="valueName">Name of parameter</param>
		/// <returns>false if write failed</returns>
		private static bool RemoveFromRegistry(string valueName)
		{
			bool success = true;
			RegistryKey BaseKey = (access == AccessType.Global) ? Registry.LocalMachine : Registry.CurrentUser;
			// Opened writable because DeleteValue needs write access; a missing key is treated as
			// success, since there is nothing to remove.
			RegistryKey k = BaseKey.OpenSubKey(sAppKey, RegistryKeyPermissionCheck.ReadWriteSubTree); // open writable key

			try
			{
				if (k != null)  // if it doesn't exist do nothing
					k.DeleteValue(valueName); // delete value
			}
			catch (Exception ex)
			{
				string err = ex.Message;
				success = false;
			}
			finally
			{
				if (k != null)
					k.Close();
			}
			return success;
		}
		/// <summary>
		/// Reads the INI setting
		/// </summary>
		/// <param name="s">String line</param>
		/// <param name="parName">Parameter name</param>
		/// <param name="val">Return value as object</param>
		/// <returns>True if function succeed</returns>
		private static bool ReadIniParameter(string s, string parName, ref object val)
		{
			int l = parName.Length;
			// Compares the line prefix case-insensitively; the length check keeps Substring from
			// throwing on a short line.
			if (s.Length >= l && s.Substring(0, l).ToLower() == parName.ToLower())
			{
				// Everything after the prefix is returned with dots turned into commas, e.g.
				// parName "Rate:" and line "rate:2.5" give "2,5"; spaces are not trimmed.
				val = s.Substring(l, s.Length - l).Replace('.', ',');
				return true;
			}
			return false;
		}
		/// <summary>
		/// Loads/Reads a key string variable from an INI file
		/// </summary>
		/// <param name="valueName">Parameter</param>
		/// <returns>Object with read value</returns>
		private static object ReadIniFile(string valueName)
		{
			string line;
			string keystr;
			string path;
			string dirname;

			object val = null;
			try
			{
				// Get base directory of source assembly
				if (access == AccessType.Global)
				{
					path = Assembly.GetExecutingAssembly().Location;
					dirname = Path.GetDirectoryName(path);
				}
				else
				{
					// get directory - and ending in appdata path
					dirname = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				}
				// Create keystring - directory + name of application + .INI
				keystr = dirname + "\\" + application + ".ini";

				// Open file ...
				StreamReader sr = new StreamReader(keystr);

				// Read parameters line by line
				while (!sr.EndOfStream)
				{
					line = sr.ReadLine();
					// The first line starting with valueName and a colon wins.
					if (ReadIniParameter(line, valueName + ":", ref val))
						break;
				}
				sr.Close(); // close file
			}
			catch (Exception)
			{
			}
			return val; // may return null
		}
	}
}
