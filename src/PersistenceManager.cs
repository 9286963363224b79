/*
 * Keeps settings as Hashtables in SOAP-serialized files under the common application data folder:
 * one file per application and one per device port. Every get and set goes to disk.
 * GetPersistenceObject builds the file path and reads the whole table, and a set changes one entry
 * and writes the whole table back through SetPersistenceObject. Reading goes through
 * PersistenceBinder, which limits the types a file may create. PersistedBoolean is one value kept
 * this way; it carries a version that decides how it is read back.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;
using System.Collections;

using Com.HP.App.HPTools.HPDebug;

namespace Com.HP.App.HPTools
{
	public class PersistenceManager
	{
		/// <summary>
		/// A missing key and an unreadable store both give null, since Hashtable returns null for
		/// an absent key.
		/// </summary>
		public object this[string key]
		{
			get
			{
				lock (this)
				{
					Hashtable obj = GetPersistenceObject(null);

					if (obj != null)
					{
						return obj[key];
					}
					else
					{
						return null;
					}
				}
			}

			// Each set loads the current file, changes one entry and saves the whole table. The
			// lock keeps this read-modify-write whole for callers sharing this instance.
			set
			{
				lock (this)
				{
					Hashtable obj = GetPersistenceObject(null);

					if (obj == null)
					{
						return;
					}

					obj[key] = value;
					SetPersistenceObject(null, obj);
				}
			}
		}

		/// <summary>
		/// Same as the single-key indexer, but on the store for devicePort, whose dots become
		/// underscores in the file name.
		/// </summary>
		public object this[string devicePort, string key]
		{
			get
			{
				lock (this)
				{
					Hashtable hashTable = GetPersistenceObject(devicePort);

					if (hashTable != null)
					{
						return hashTable[key];
					}
					else
					{
						return null;
					}
				}
			}

			set
			{
				lock (this)
				{
					Hashtable hashTable = GetPersistenceObject(devicePort);

					if (hashTable == null)
					{
						return;
					}

					hashTable[key] = value;
					SetPersistenceObject(devicePort, hashTable);
				}
			}
		}

		public static void SetObject(string key, IObjectPersistence obj)
		{
			Hashtable hashTable = GetPersistenceObject(null);

			if (hashTable == null)
			{
				return;
			}
			hashTable[key] = obj;
			SetPersistenceObject(null, hashTable);
		}

		/// <summary>
		/// The cast throws InvalidCastException if the stored entry is not an IObjectPersistence,
		/// for example a plain value put in through the indexer.
		/// </summary>
		public static IObjectPersistence GetObject(string devicePort, string key)
		{
			Hashtable hashTable = GetPersistenceObject(devicePort);

			if (hashTable != null)
			{
				return (IObjectPersistence) hashTable[key];
			}

			return null;
		}

		public static void SetObject(string devicePort, string key, IObjectPersistence obj)
		{
			Hashtable hashTable = GetPersistenceObject(devicePort);

			if (hashTable == null)
			{
				return;
			}

			hashTable[key] = obj;
			SetPersistenceObject(devicePort, hashTable);
		}

		public static IObjectPersistence GetObject(string key)
		{
			Hashtable hashTable = GetPersistenceObject(null);

			if (hashTable != null)
			{
				return (IObjectPersistence) hashTable[key];
			}

			return null;
		}

		/// <summary>
		/// Builds the store path. For example, AppName "App" with devicePort "port.2" gives
		/// "App_port_2_Storage.bin" in the Settings folder, and a null devicePort gives
		/// "App_Storage.bin". A null AppName leaves just "_Storage.bin". Errors are written to
		/// DebugOutput rather than thrown, so callers only ever see null, an empty table or the
		/// stored table.
		/// </summary>
		protected static Hashtable GetPersistenceObject(string devicePort)
		{
			IFormatter formatter = new SoapFormatter();
			// Each type named in the file is checked by the binder before it is created.
			formatter.Binder = new PersistenceBinder();
			Stream stream = null;
			Hashtable retValue = null;

			try
			{
				StringBuilder dir = GetPersistenceDirectory();
				string appName = (string) Preferences.GetValue("AppName");
				
				if( devicePort == null )
				{
					dir.Append("\\" + appName + "_Storage.bin");
				}
				else
				{
					dir.Append("\\" + appName + "_" + devicePort.Replace('.', '_') + "_Storage.bin");
				}

				OSUtils.SetEveryoneFullAccessFileSecurity( dir.ToString() );
                
				stream = new FileStream(dir.ToString(), FileMode.Open, FileAccess.Read, FileShare.Read);
				// A store that opens but holds nothing readable starts anew; one that cannot be
				// opened gives null, so that the setters leave it as it is.
				retValue = new Hashtable();

				if (stream != null && stream.CanRead)
				{
					// If the file's root is not a Hashtable, the cast throws InvalidCastException,
					// which is caught below, and the empty table is returned.
					retValue = (Hashtable) formatter.Deserialize(stream);
				}
			}
			// Handle object graph deserialization due to additions and deletions of class members
			catch (SerializationException serEx)
			{
                DebugOutput.WriteLine("Persistance Deserialization Error: {0}", MessageDepth.MIN, serEx.Message);
            }
			catch (Exception e)
			{
				DebugOutput.WriteLine("Persistance Error: {0}", MessageDepth.MIN, e.Message);
			}
			finally
			{
				if (stream != null) 
				{
					stream.Close();
				}
			}

			return retValue;
		}

		/// <summary>
		/// FileMode.Create creates or truncates the file, so the table written here replaces the
		/// whole previous content. Failures are logged, not thrown.
		/// </summary>
		protected static void SetPersistenceObject(string devicePort, Hashtable obj)
		{
			IFormatter formatter = new SoapFormatter();
			Stream stream = null;

			try
			{
				StringBuilder dir = GetPersistenceDirectory();
				string appName = (string ) Preferences.GetValue("AppName");
				
				if( devicePort == null)
				{
					dir.Append("\\" + appName + "_Storage.bin");
				}
				else
				{
					dir.Append("\\" + appName + "_" + devicePort.Replace('.', '_') + "_Storage.bin");
				}

				OSUtils.SetEveryoneFullAccessFileSecurity( dir.ToString() );
				
				stream = new FileStream(dir.ToString(), FileMode.Create, FileAccess.Write, FileShare.None);

				if (stream != null)
				{
					formatter.Serialize(stream, obj);
				}
			} 
			catch (SerializationException sEx)
			{
				DebugOutput.WriteLine("Persistance Serialization Error: " + sEx.Message, MessageDepth.MIN);
			}
			catch (Exception ex)
			{
				DebugOutput.WriteLine("Persistance Error: " + ex.Message, MessageDepth.MIN);
			}
			finally
			{
				if (stream != null) 
				{
					stream.Close();
				}
			}
		}

		/// <summary>
		/// Builds the Settings folder path from CommonApplicationData, a fixed folder name and
		/// AppName, which is empty when the preference is unset. When the fixed folder is missing,
		/// only the full Settings path is passed to SetEveryoneFullAccessDirectorySecurity.
		/// Otherwise each missing level below it is passed in turn. Callers append the file name to
		/// the returned builder.
		/// </summary>
		private static StringBuilder GetPersistenceDirectory()
		{
			StringBuilder dir = new StringBuilder(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
			string appName = (string) Preferences.GetValue("AppName");

			if (appName == null)
			{
				appName = string.Empty;
			}

			string companyDir = "\\Velvito-Calmelix";
			dir.Append(companyDir);

			if(!Directory.Exists(dir.ToString()))
			{
				dir.Append("\\" + appName + "\\" + "Settings");//Need to create a directory structure 
				OSUtils.SetEveryoneFullAccessDirectorySecurity( dir.ToString() );
													
			}
			else
			{
				dir.Append("\\" + appName);
				if(!Directory.Exists(dir.ToString()))
				{													
					OSUtils.SetEveryoneFullAccessDirectorySecurity( dir.ToString() );
				}
				dir.Append("\\" + "Settings");
				if(!Directory.Exists( dir.ToString() ))
				{													
					OSUtils.SetEveryoneFullAccessDirectorySecurity( dir.ToString() );
				}
			}
			return dir;
		}

		/// <summary>
		/// Lets a store load only the types it holds: this library's and other IObjectPersistence
		/// types, and the Hashtable, Version and culture types in them. Any other type stops the read.
		/// </summary>
		private class PersistenceBinder : SerializationBinder
		{
			/// <summary>
			/// Resolves the assembly-qualified name with Type.GetType. A name that does not resolve
			/// also reaches the throw, and that SerializationException ends the read in
			/// GetPersistenceObject, which then returns an empty table.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);

				if (type != null && (typeof(IObjectPersistence).IsAssignableFrom(type) ||
					type.Assembly == typeof(PersistenceManager).Assembly ||
					type == typeof(Hashtable) || type == typeof(Version) ||
					(type.Assembly == typeof(Version).Assembly && type.Namespace == "System.Globalization")))
				{
					return type;
				}

				throw new SerializationException(string.Format("Type {0} is not stored by PersistenceManager.", typeName));
			}
		}
	}

	/// <summary>
	/// Stores a bool and can be serialized.
	/// </summary>
	[Serializable]
	public class PersistedBoolean: IObjectPersistence, ISerializable 
	{
		// Your are about to serialize this object! Consider deserialization issues since you might have to effect version control.
		protected bool _boolean;
		/// <summary>
		/// Written with every instance. The deserializing constructor checks the stored version but
		/// does not copy it back, so a loaded object keeps this initial value.
		/// </summary>
		protected Version _version = new Version("1.0.0.0");

		protected PersistedBoolean(SerializationInfo info, StreamingContext context)
		{
			// Version here is the property, whose field already holds the initializer's value, so
			// GetType() yields the Version type.
			Version readingVersion = (Version)info.GetValue("Version", Version.GetType());
			string v = readingVersion.ToString(2);
			string s;
			switch (v)
			{
				case "1.0":
					_boolean = info.GetBoolean("BooleanValue");
					break;
				default:
					s = string.Format("PersistedBoolean: Version {0} is not supported.", readingVersion.ToString(2));
					throw new SerializationException(s);
			}
		}

		public PersistedBoolean(bool boolean)
		{
			_boolean = boolean;
		}

		public bool BooleanValue
		{
			get	{return _boolean;}
			set {_boolean = value;}
		}

		public Version Version
		{
			get {return _version;}
			set	{_version = value;}
		}

		/// <summary>
		/// The names written here must match the names read in the deserializing constructor.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Version", Version);
			info.AddValue("BooleanValue", _boolean);
		}
	}
}
