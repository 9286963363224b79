/*
 * Reads and writes Windows registry values in five hives behind IRegistry, logging failures
 * through the injected ILogger. Writers go through WriteValue, which opens or creates the key for
 * writing and logs errors instead of throwing them. Readers open the key read-only through
 * OpenRegKey and fetch through ReadValue. Most readers return null when the path or value is
 * absent, while ReadDwordValue throws RegKeyNotFoundException instead.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;
using Com.HP.App.HPTools.LogTools;

namespace Com.HP.App.HPTools.Registry
{
	public class RegistryImpl : IRegistry
	{
        private ILogger m_logger;

        public RegistryImpl(ILogger logger)
        {
            m_logger = logger;
        }

		/// <summary>
		/// In the default unchecked context the cast keeps the bit pattern. For example, 4294967295
		/// becomes -1 and is stored as DWORD 0xFFFFFFFF, which ReadDwordValue turns back into
		/// 4294967295.
		/// </summary>
		public void SetDwordValue(RegistryHive hive, string path, string key, uint value)
		{
			WriteValue(hive, path, key, (int)value, RegistryValueKind.DWord);
		}

		public void SetStringValue(RegistryHive hive, string path, string key, string value)
		{
			WriteValue(hive, path, key, value, RegistryValueKind.String);
		}

		/// <summary>
		/// ToArray runs before WriteValue's try block, so a null list throws NullReferenceException
		/// to the caller.
		/// </summary>
		public void SetMultiStringValue(RegistryHive hive, string path, string key, List<string> value)
		{
			WriteValue(hive, path, key, value.ToArray(), RegistryValueKind.MultiString);
		}

		public void SetBinaryValue(RegistryHive hive, string path, string key, byte[] value)
		{
			WriteValue(hive, path, key, value, RegistryValueKind.Binary);
		}

		/// <summary>
		/// The cast throws InvalidCastException when the value exists but is not a string, such as
		/// a DWORD.
		/// </summary>
		public string ReadStringValue(RegistryHive hive, string path, string key)
		{
			using (RegistryKey regKey = OpenRegKey(hive, path))
			{
				if (regKey != null)
				{
					return (string)ReadValue(regKey, key);
				}
			}

			return null;
		}

		public List<string> ReadMultiStringValue(RegistryHive hive, string path, string key)
		{
			using (RegistryKey regKey = OpenRegKey(hive, path))
			{
				if (regKey != null)
				{
					object tmpValue = ReadValue(regKey, key);

					if (tmpValue != null)
					{
						return new List<string>((string[]) tmpValue);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Both failure cases throw. A missing path is one case. The other is a value that is
		/// missing, fails to read or has an empty name, since ReadValue returns null for all of
		/// these.
		/// </summary>
		public uint ReadDwordValue(RegistryHive hive, string path, string key)
		{
			using (RegistryKey regKey = OpenRegKey(hive, path))
			{
				if (regKey != null)
				{
					object tmpValue = ReadValue(regKey, key);

					if (tmpValue == null)
					{
						throw new RegKeyNotFoundException(
							string.Format("Registry key, {0}, not found", key));
					}

					// A DWORD comes back boxed as int, so it must be unboxed as int before
					// converting to uint.
					return (uint)(int)tmpValue;
				}
			}

			throw new RegKeyNotFoundException(
				string.Format("Registry path, {0}, not found", path));
		}

		public byte[] ReadBinaryValue(RegistryHive hive, string path, string key)
		{
			using (RegistryKey regKey = OpenRegKey(hive, path))
			{
				if (regKey != null)
				{
					return (byte[])ReadValue(regKey, key);
				}
			}

			return null;
		}

		/// <summary>
		/// Gives null for a missing path and an empty list for a key with no subkeys.
		/// </summary>
		public List<string> GetSubKeyNames(RegistryHive hive, string path)
		{
			using (RegistryKey regKey = OpenRegKey(hive, path))
			{
				if (regKey != null)
				{
					return new List<string>(regKey.GetSubKeyNames());
				}
			}

			return null;
		}

        /// <summary>
        /// Calls GetValue directly rather than through ReadValue, so an exception from the read is
        /// neither caught nor logged here.
        /// </summary>
        public bool DoesRegistryKeyExist(RegistryHive hive, string path, string key)
        {
            bool keyFound = false;
            using (RegistryKey regKey = OpenRegKey(hive, path))
            {
                if (regKey != null && regKey.GetValue(key) != null)
                {
                    keyFound = true;
                }
            }
            return keyFound;
        }

		/// <summary>
		/// OpenSubKey opens the key read-only and returns null for a missing path. A hive outside
		/// the five cases, or an exception, also leaves null, which every reader treats as a
		/// missing path.
		/// </summary>
		private RegistryKey OpenRegKey(RegistryHive hive, string path)
		{
			RegistryKey regKey = null;
			try
			{
				switch (hive)
				{
					case RegistryHive.ClassesRoot:
						regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(path);
						break;

					case RegistryHive.CurrentConfig:
						regKey = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(path);
						break;

					case RegistryHive.CurrentUser:
						regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(path);
						break;

					case RegistryHive.LocalMachine:
						regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path);
						break;

					case RegistryHive.Users:
						regKey = Microsoft.Win32.Registry.Users.OpenSubKey(path);
						break;
				}
			}
			catch (Exception ex)
			{
				string err = string.Format("Exception opening registry path: {0}, {1}", path, ex.Message);
				m_logger.LogError(err, LogMessageType.FunctionBody);
			}

			return regKey;
		}

		/// <summary>
		/// Opens the key writable, creating it when missing, and writes the value with its kind.
		/// </summary>
		private void WriteValue(RegistryHive hive, string path, string key, object value, RegistryValueKind kind)
		{
			RegistryKey regKey = null;
			try
			{
				switch (hive)
				{
					case RegistryHive.ClassesRoot:
						regKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(path);
						break;

					case RegistryHive.CurrentConfig:
						regKey = Microsoft.Win32.Registry.CurrentConfig.CreateSubKey(path);
						break;

					case RegistryHive.CurrentUser:
						regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
						break;

					case RegistryHive.LocalMachine:
						regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(path);
						break;

					case RegistryHive.Users:
						regKey = Microsoft.Win32.Registry.Users.CreateSubKey(path);
						break;
				}
				// For a hive outside the five cases regKey is still null and this call fails. Like
				// any other error, it is logged in the catch and not thrown.
				regKey.SetValue(key, value, kind);
			}
			catch (Exception ex)
			{
				string err = string.Format("Exception writing registry value to key: {0}, {1}", key, ex.Message);
				m_logger.LogError(err, LogMessageType.FunctionBody);
			}
			finally
			{
				if (regKey != null)
				{
					regKey.Close();
				}
			}
		}

        private object ReadValue(RegistryKey regKey, string key)
        {
            object value = null;
            // A null or empty name returns null without reading, so the key's default value is
            // never read through this method.
            if (regKey != null && !string.IsNullOrEmpty(key))
            {
                try
                {
                    value = regKey.GetValue(key);
                }
                catch (Exception ex)
                {
                    string err = string.Format("Exception reading registry value from key: {0}, {1}", key, ex.Message);
                    m_logger.LogError(err, LogMessageType.FunctionBody);
                }
            }

            return value;
        }
	}

	public class RegKeyNotFoundException : Exception
	{
		public RegKeyNotFoundException(string msg) : base(msg) {}
	}
}
