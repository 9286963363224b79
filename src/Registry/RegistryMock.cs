using System;
using System.Collections.Generic;
using System.IO;
using Com.HP.App.HPTools.HPDebug;

namespace Com.HP.App.HPTools.Registry
{
    /// <summary>
    /// 
    /// How to Instantiate RegistryMock:
    ///             
    ///     IRegistry registryMock = new Com.HP.App.HPTools.Registry.RegistryMock() as IRegistry;
    ///             
    /// How to set values in the RegistryMock using the IRegistry interface:
    ///             
    ///     registryMock.SetDwordValue(RegistryHive.LocalMachine,
    ///                                "sofware\HP",
    ///                                "APPLNCH_AUTOCHECK",
    ///                                (UInt32)0);
    ///             
    /// How to read values that are in the RegistryMock that was 
    /// created with the RegistryMock implementation of IRegistry
    /// using the IRegistry interface:
    ///             
    ///     UInt32 value = registryMock.ReadDwordValue(RegistryHive.LocalMachine,
    ///                                                "SOFTWARE\HP",
    ///                                                "APPLNCH_AUTOCHECK");
    /// 
    /// </summary>
    public class RegistryMock : IRegistry
    {

        #region | Member Variables: |
        
        /// <summary>
        /// Each hive maps a key path to the value names and values stored under it; the five maps
        /// are kept apart, so the same path in two hives never shares values.
        /// </summary>
        private Dictionary<string, Dictionary<string,object>> m_hklmPathRegValues;
        private Dictionary<string, Dictionary<string, object>> m_hkcrPathRegValues;
        private Dictionary<string, Dictionary<string, object>> m_hkcuPathRegValues;
        private Dictionary<string, Dictionary<string, object>> m_hkuPathRegValues;
        private Dictionary<string, Dictionary<string, object>> m_hkccPathRegValues;

        #endregion


        #region | Constructors: |

        /// <summary>
        /// Constructor for objects of type RegistryMock
        /// </summary>
        public RegistryMock()
        {
            // All five maps start empty, so every read returns its default (null or 0) and every
            // existence check is false until a setter adds an entry.
            m_hklmPathRegValues = new Dictionary<string,Dictionary<string,object>>();
            m_hkcrPathRegValues = new Dictionary<string,Dictionary<string,object>>();
            m_hkcuPathRegValues = new Dictionary<string,Dictionary<string,object>>();
            m_hkuPathRegValues = new Dictionary<string,Dictionary<string,object>>();
            m_hkccPathRegValues = new Dictionary<string,Dictionary<string,object>>();
        }

        #endregion


        #region | Setters: |

        /// <summary>
        /// Sets a DWORD registry value.
        /// </summary>
        /// <param name="path">The path of the key that will be set.</param>
        /// <param name="key">The names of the value that will be set.</param>
        /// <param name="value">The value that will be set.</param>
        public void SetDwordValue(RegistryHive hive, string path, string key, UInt32 value)
        {
            // The DWORD is stored boxed as UInt32; ReadDwordValue only returns it if the stored
            // object is still exactly a UInt32.
            SetRegistryValue(hive, path, key, value);
        }
        
        /// <summary>
        /// Sets a StringValue registry value.
        /// </summary>
        /// <param name="path">The path of the key that will be set.</param>
        /// <param name="key">The names of the value that will be set.</param>
        /// <param name="value">The value that will be set.</param>
        public void SetStringValue(RegistryHive hive, string path, string key, string value)
        {
            SetRegistryValue(hive, path, key, value);
        }

        /// <summary>
        /// Sets a multi-string registry value.
        /// </summary>
        /// <param name="path">The path of the key that will be set.</param>
        /// <param name="key">The names of the value that will be set.</param>
        /// <param name="value">The value that will be set.</param>
        public void SetMultiStringValue(RegistryHive hive, string path, string key, List<string> value)
        {
            // The list is stored by reference, so changes the caller makes to it later show up in
            // later reads.
            SetRegistryValue(hive, path, key, value);
        }
        
        /// <summary>
        /// Sets a binary registry value.
        /// </summary>
        /// <param name="path">The path of the key that will be set.</param>
        /// <param name="key">The names of the value that will be set.</param>
        /// <param name="value">The value that will be set.</param>
        public void SetBinaryValue(RegistryHive hive, string path, string key, byte[] value)
        {
            SetRegistryValue(hive, path, key, value);
        }

        #endregion


        #region | Getters: |

        /// <summary>
        /// Reads an string registry value.
        /// </summary>
        /// <param name="path">The path of the key that will be read.</param>
        /// <param name="key">The names of the value that will be read.</param>
        /// <returns>null if registry value does not exist.</returns>
        public string ReadStringValue(RegistryHive hive, string path, string key)
        {
            // Stays null when the hive has no case below, the path or name is missing, or the
            // stored value is not a string.
            string stringValue = null;
            
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                {
                    object obj = null;
                    // Both lookups are needed: the path must exist before its inner dictionary can
                    // be indexed without a KeyNotFoundException. Path and name matching is
                    // case-sensitive, since the dictionaries use the default comparer.
                    if ((m_hkcrPathRegValues.ContainsKey(path)) &&
                        (m_hkcrPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkcrPathRegValues[path][key];
                    }
                    // A value stored by a different setter, such as a DWORD, reads back as null
                    // rather than throwing.
                    stringValue = obj as string;
                    break;
                }

                case RegistryHive.CurrentConfig:
                {
                    object obj = null;
                    if ((m_hkccPathRegValues.ContainsKey(path)) &&
                        (m_hkccPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkccPathRegValues[path][key];
                    }
                    stringValue = obj as string;
                    break;
                }

                case RegistryHive.CurrentUser:
                {
                    object obj = null;
                    if ((m_hkcuPathRegValues.ContainsKey(path)) &&
                        (m_hkcuPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkcuPathRegValues[path][key];
                    }
                    stringValue = obj as string;
                    break;
                }

                case RegistryHive.Users:
                {
                    object obj = null;
                    if ((m_hkuPathRegValues.ContainsKey(path)) &&
                        (m_hkuPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkuPathRegValues[path][key];
                    }
                    stringValue = obj as string;
                    break;
                }

                case RegistryHive.LocalMachine:
                {
                    object obj = null;
                    if ((m_hklmPathRegValues.ContainsKey(path)) &&
                        (m_hklmPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hklmPathRegValues[path][key];
                    }
                    stringValue = obj as string;
                    break;
                }
            }

            return stringValue;
        }

        /// <summary>
        /// Reads an Uint32 registry value.
        /// </summary>
        /// <param name="path">The path of the key that will be read.</param>
        /// <param name="key">The names of the value that will be read.</param>
        /// <returns>0 if registry value does not exist.</returns>
        public UInt32 ReadDwordValue(RegistryHive hive, string path, string key)
        {
            // Zero is returned both for a missing value and for a stored DWORD of 0, so callers
            // cannot tell the two apart.
            UInt32 uintValue = 0;

            switch(hive)
            {
                case RegistryHive.ClassesRoot:
                {
                    object obj = null;
                    if ((m_hkcrPathRegValues.ContainsKey(path)) &&
                        (m_hkcrPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkcrPathRegValues[path][key];
                    }
                    // The type test keeps a string or byte[] stored under this name from throwing
                    // InvalidCastException on unboxing; a mismatch reads back as 0.
                    if ((obj != null) && (obj is UInt32))
                    {
                        uintValue = (UInt32)obj;
                    }
                    break;
                }

                case RegistryHive.CurrentConfig:
                {
                    object obj = null;
                    if ((m_hkccPathRegValues.ContainsKey(path)) &&
                        (m_hkccPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkccPathRegValues[path][key];
                    }
                    if ((obj != null) && (obj is UInt32))
                    {
                        uintValue = (UInt32)obj;
                    }
                    break;
                }

                case RegistryHive.CurrentUser:
                {
                    object obj = null;
                    if ((m_hkcuPathRegValues.ContainsKey(path)) &&
                        (m_hkcuPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkcuPathRegValues[path][key];
                    }
                    if ((obj != null) && (obj is UInt32))
                    {
                        uintValue = (UInt32)obj;
                    }
                    break;
                }

                case RegistryHive.Users:
                {
                    object obj = null;
                    if ((m_hkuPathRegValues.ContainsKey(path)) &&
                        (m_hkuPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkuPathRegValues[path][key];
                    }
                    if ((obj != null) && (obj is UInt32))
                    {
                        uintValue = (UInt32)obj;
                    }
                    break;
                }

                case RegistryHive.LocalMachine:
                {
                    object obj = null;
                    if ((m_hklmPathRegValues.ContainsKey(path)) &&
                        (m_hklmPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hklmPathRegValues[path][key];
                    }
                    if ((obj != null) && (obj is UInt32))
                    {
                        uintValue = (UInt32)obj;
                    }
                    break;
                }
            }

            return uintValue;
        }

        /// <summary>
        /// Reads an multi-string registry value.
        /// </summary>
        /// <param name="path">The path of the key that will be read.</param>
        /// <param name="key">The names of the value that will be read.</param>
        /// <returns>null if registry value does not exist.</returns>
        public List<string> ReadMultiStringValue(RegistryHive hive, string path, string key)
        {
            // Stays null when the value is missing or was not stored as a List<string>.
            List<string> multiStringValue = null;

            switch(hive)
            {
                case RegistryHive.ClassesRoot:
                {
                    object obj = null;
                    if ((m_hkcrPathRegValues.ContainsKey(path)) &&
                        (m_hkcrPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkcrPathRegValues[path][key];
                    }
                    multiStringValue = obj as List<string>;
                    break;
                }

                case RegistryHive.CurrentConfig:
                {
                    object obj = null;
                    if ((m_hkccPathRegValues.ContainsKey(path)) &&
                        (m_hkccPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkccPathRegValues[path][key];
                    }
                    multiStringValue = obj as List<string>;
                    break;
                }

                case RegistryHive.CurrentUser:
                {
                    object obj = null;
                    if ((m_hkcuPathRegValues.ContainsKey(path)) &&
                        (m_hkcuPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkcuPathRegValues[path][key];
                    }
                    multiStringValue = obj as List<string>;
                    break;
                }

                case RegistryHive.Users:
                {
                    object obj = null;
                    if ((m_hkuPathRegValues.ContainsKey(path)) &&
                        (m_hkuPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkuPathRegValues[path][key];
                    }
                    multiStringValue = obj as List<string>;
                    break;
                }

                case RegistryHive.LocalMachine:
                {
                    object obj = null;
                    if ((m_hklmPathRegValues.ContainsKey(path)) &&
                        (m_hklmPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hklmPathRegValues[path][key];
                    }
                    multiStringValue = obj as List<string>;
                    break;
                }
            }

            return multiStringValue;
        }

        /// <summary>
        /// Reads a binary registry value.
        /// </summary>
        /// <param name="path">The path of the key that will be read.</param>
        /// <param name="key">The names of the value that will be read.</param>
        /// <returns>null if registry value does not exist.</returns>
        public byte[] ReadBinaryValue(RegistryHive hive, string path, string key)
        {
            // Stays null when the value is missing or was not stored as a byte[].
            byte[] binaryValue = null;
            
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                {
                    object obj = null;
                    if ((m_hkcrPathRegValues.ContainsKey(path)) &&
                        (m_hkcrPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkcrPathRegValues[path][key];
                    }
                    binaryValue = obj as byte[];
                    break;
                }

                case RegistryHive.CurrentConfig:
                {
                    object obj = null;
                    if ((m_hkccPathRegValues.ContainsKey(path)) &&
                        (m_hkccPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkccPathRegValues[path][key];
                    }
                    binaryValue = obj as byte[];
                    break;
                }

                case RegistryHive.CurrentUser:
                {
                    object obj = null;
                    if ((m_hkcuPathRegValues.ContainsKey(path)) &&
                        (m_hkcuPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkcuPathRegValues[path][key];
                    }
                    binaryValue = obj as byte[];
                    break;
                }

                case RegistryHive.Users:
                {
                    object obj = null;
                    if ((m_hkuPathRegValues.ContainsKey(path)) &&
                        (m_hkuPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hkuPathRegValues[path][key];
                    }
                    binaryValue = obj as byte[];
                    break;
                }

                case RegistryHive.LocalMachine:
                {
                    object obj = null;
                    if ((m_hklmPathRegValues.ContainsKey(path)) &&
                        (m_hklmPathRegValues[path].ContainsKey(key)))
                    {
                        obj = m_hklmPathRegValues[path][key];
                    }
                    binaryValue = obj as byte[];
                    break;
                }
            }

            return binaryValue;
        }

        #endregion


        #region | Utilities: |

        /// <summary>
        /// Returns the names of the subkeys that exist under the specified path.
        /// </summary>
        /// <param name="path">The path of the key (not including the registry hive).</param>
        /// <returns>An empty list if subkeys don't exist for the specified path</returns>
        public List<string> GetSubKeyNames(RegistryHive hive, string path)
        {
            // An empty list is returned when no stored path matches or when the hive has no branch
            // below.
            List<string> subKeyNames = new List<string>();

            if (hive == RegistryHive.LocalMachine)
            {
                foreach (String key in m_hklmPathRegValues.Keys)
                {
                    // Only paths below the given one count, and each child is listed once however
                    // many deeper paths lie under it.
                    if (key.StartsWith(path + "\\") &&
                        !subKeyNames.Contains(GetSubKeyString(key, path)))
                    {
                        subKeyNames.Add(GetSubKeyString(key, path));
                    }
                }
            }
            else if (hive == RegistryHive.ClassesRoot)
            {
                foreach (String key in m_hkcrPathRegValues.Keys)
                {
                    if (key.StartsWith(path + "\\") &&
                        !subKeyNames.Contains(GetSubKeyString(key, path)))
                    {
                        subKeyNames.Add(GetSubKeyString(key, path));
                    }
                }
            }
            else if (hive == RegistryHive.CurrentConfig)
            {
                foreach (String key in m_hkccPathRegValues.Keys)
                {
                    if (key.StartsWith(path + "\\") &&
                        !subKeyNames.Contains(GetSubKeyString(key, path)))
                    {
                        subKeyNames.Add(GetSubKeyString(key, path));
                    }
                }
            }
            else if (hive == RegistryHive.CurrentUser)
            {
                foreach (String key in m_hkcuPathRegValues.Keys)
                {
                    if (key.StartsWith(path + "\\") &&
                        !subKeyNames.Contains(GetSubKeyString(key, path)))
                    {
                        subKeyNames.Add(GetSubKeyString(key, path));
                    }
                }
            }
            else if (hive == RegistryHive.Users)
            {
                foreach (String key in m_hkuPathRegValues.Keys)
                {
                    if (key.StartsWith(path + "\\") &&
                        !subKeyNames.Contains(GetSubKeyString(key, path)))
                    {
                        subKeyNames.Add(GetSubKeyString(key, path));
                    }
                }
            }

            return subKeyNames;
        }


        /// <summary>
        /// Returns a boolean indicating whether or not a subkey exists under the 
        /// specified path.
        /// </summary>
        /// <param name="hive">The registry hive to check.</param>
        /// <param name="path">The relative path of the key that will be checked.</param>
        /// <param name="key">The subkey for which the existance check will be done.</param>
        public bool DoesRegistryKeyExist(RegistryHive hive, string path, string key)
        {
            // Despite the parameter name, this checks for a value name stored under the path, not
            // for a child key.
            bool doesRegValueExist = false;

            switch(hive)
            {
                case RegistryHive.ClassesRoot:
                {
                    if ((m_hkcrPathRegValues.ContainsKey(path)) &&
                        (m_hkcrPathRegValues[path].ContainsKey(key)))
                    {
                        doesRegValueExist = true;
                    }
                    break;
                }

                case RegistryHive.CurrentConfig:
                {
                    if ((m_hkccPathRegValues.ContainsKey(path)) &&
                        (m_hkccPathRegValues[path].ContainsKey(key)))
                    {
                        doesRegValueExist = true;
                    }
                    break;
                }

                case RegistryHive.CurrentUser:
                {
                    if ((m_hkcuPathRegValues.ContainsKey(path)) &&
                        (m_hkcuPathRegValues[path].ContainsKey(key)))
                    {
                        doesRegValueExist = true;
                    }
                    break;
                }

                case RegistryHive.Users:
                {
                    if ((m_hkuPathRegValues.ContainsKey(path)) &&
                        (m_hkuPathRegValues[path].ContainsKey(key)))
                    {
                        doesRegValueExist = true;
                    }
                    break;
                }

                case RegistryHive.LocalMachine:
                {
                    if ((m_hklmPathRegValues.ContainsKey(path)) &&
                        (m_hklmPathRegValues[path].ContainsKey(key)))
                    {
                        doesRegValueExist = true;
                    }
                    break;
                }

            }

            return doesRegValueExist;
        }

        #endregion


        #region | Private Methods: |

        /// <summary>
        /// Sets the specified registry value.
        /// </summary>
        /// <param name="path">The path of the key that will be set.</param>
        /// <param name="key">The names of the value that will be set.</param>
        /// <param name="value">The value that will be set.</param>
        private void SetRegistryValue(RegistryHive hive, string path, string key, Object value)
        {

            // Setting a name that is already set under a path overwrites its value, as the
            // registry does.
            switch (hive)
            {
                case RegistryHive.LocalMachine:
                {
                    if (m_hklmPathRegValues.ContainsKey(path))
                    {
                        m_hklmPathRegValues[path][key] = value;
                    }
                    else
                    {
                        // The first value under a new path creates that path's inner dictionary.
                        Dictionary<string, object> keyValue = new Dictionary<string, object>();
                        keyValue.Add(key, value);
                        m_hklmPathRegValues.Add(path, keyValue);
                    }
                   break;
                }

                case RegistryHive.ClassesRoot:
                {
                    if (m_hkcrPathRegValues.ContainsKey(path))
                    {
                        m_hkcrPathRegValues[path][key] = value;
                    }
                    else
                    {
                        Dictionary<string, object> keyValue = new Dictionary<string, object>();
                        keyValue.Add(key, value);
                        m_hkcrPathRegValues.Add(path, keyValue);
                    }
                    break;
                }

                case RegistryHive.CurrentConfig:
                {
                    if (m_hkccPathRegValues.ContainsKey(path))
                    {
                        m_hkccPathRegValues[path][key] = value;
                    }
                    else
                    {
                        Dictionary<string, object> keyValue = new Dictionary<string, object>();
                        keyValue.Add(key, value);
                        m_hkccPathRegValues.Add(path, keyValue);
                    }
                    break;
                }

                case RegistryHive.CurrentUser:
                {
                    if (m_hkcuPathRegValues.ContainsKey(path))
                    {
                        m_hkcuPathRegValues[path][key] = value;
                    }
                    else
                    {
                        Dictionary<string, object> keyValue = new Dictionary<string, object>();
                        keyValue.Add(key, value);
                        m_hkcuPathRegValues.Add(path, keyValue);
                    }
                    break;
                }

                case RegistryHive.Users:
                {
                    if (m_hkuPathRegValues.ContainsKey(path))
                    {
                        m_hkuPathRegValues[path][key] = value;
                    }
                    else
                    {
                        Dictionary<string, object> keyValue = new Dictionary<string, object>();
                        keyValue.Add(key, value);
                        m_hkuPathRegValues.Add(path, keyValue);
                    }
                    break;
                }
            }
        }
        
        /// <summary>
        /// This parses the subkey string from the full key path
        /// </summary>
        /// <param name="key">The full key path</param>
        /// <param name="path">The original passed in key path that needs to be stripped</param>
        /// <returns>The subkey as a string</returns>
        private string GetSubKeyString(string key, string path)
        {
            string subKey = string.Empty;
            // Skips the path plus one separator character. Example: key "A\B\C" with path "A"
            // gives "B\C" and then "B". The caller passes only keys below the path.
            string subKeyTemp = key.Substring(path.Length+1);
            // Splits on the registry's own separator, whatever the platform's path separator is.
            int index = subKeyTemp.IndexOf('\\');
            if (index != -1)
            {
                subKey = subKeyTemp.Substring(0, index);
            }
            else
            {
                subKey = subKeyTemp;
            }
            return subKey;
        }

        #endregion
    }
}
