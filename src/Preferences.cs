/*
 * Keeps application settings in one static hashtable that every instance shares. Construction
 * seeds directory entries from the given root path and deserializes defaults\manifest.xml into a
 * Manifest. It then copies the manifest's typed values into the table, derives the debug method
 * and object lists, and constructs a DebugOutput. The overloaded constructors chain to the first
 * one and then overwrite or add entries. Because the table and the manifest are static, each new
 * instance replaces values that earlier ones set.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Text;
using Com.HP.App.HPTools.HPDebug;

namespace Com.HP.App.HPTools
{
	public class Preferences
	{
		protected static		Hashtable		m_prefs;
		protected				Type			m_dynXmlType;
		protected static		Manifest		m_manifest;
		protected static		string[]		m_viewList;

		public Preferences(string initialPath)
		{
			// InitializePrefs has to run first, because XmlStream reads the "DefaultsDirectory"
			// entry that it stores.
			InitializePrefs(initialPath);
			// The type has to be set before DynamicObj is read, because its getter throws while
			// the type is null.
			DynXmlType = typeof( Manifest );
			m_manifest = (Manifest)DynamicObj;
			LoadPreferences();
		}

		public Preferences(string initialPath, bool enumFromFile):this(initialPath)
		{
			// This is stored only after LoadPreferences has finished, and it overwrites any
			// manifest value with the same name.
			Preferences.SetElement("EnumerateFromFile", enumFromFile);
		}

		public Preferences(string initialPath, bool enumFromFile, string channelName, string channelUri, string objectUri)
			:this(initialPath,enumFromFile)
		{
			Preferences.SetElement("ChannelName", channelName);
			Preferences.SetElement("ChannelURI", channelUri);
			Preferences.SetElement("ObjectURI", objectUri);
		}

		/// <summary>
		/// These overwrite the "DebugMethods" and "DebugObjects" that SetDebugOptions already
		/// stored, so the debug output is opened again with them.
		/// </summary>
		public Preferences(string initialPath, string[] debugType, string[] debugClasses):this(initialPath)
		{
			Preferences.SetElement("DebugMethods", debugType);
			Preferences.SetElement("DebugObjects", debugClasses);
			OpenDebugOutputSources();
		}

		protected void InitializePrefs(string path)
		{
			StringBuilder	sb			= new StringBuilder(path);
			string					test	= sb.ToString();
			// Only one trailing backslash is removed, so "root\" gives "root" and "root\defaults"
			// for the defaults folder.
			if( test.EndsWith("\\") )
			{
				sb.Remove(test.LastIndexOf("\\"), 1);
			}
			SetElement("RootDirectory", sb.ToString());
			SetElement("DefaultsDirectory", sb.ToString() + @"\defaults");
			SetElement("ProductsDirectory", sb.ToString() + @"\products");
			SetElement("FrameworkDocDirectory", sb.ToString() + @"\documentation");
		}

		protected Type DynXmlType
		{
			get
			{
				if( m_dynXmlType == null )
				{
					throw new NullReferenceException("---> Preferences.DynXmlType: Dynamic XML Type is null.");
				}
				else
				{
					return m_dynXmlType;
				}
			}
			set
			{
				m_dynXmlType = value;
			}
		}

		protected object DynamicObj
		{
			get
			{
				Stream		xmlStream		= this.XmlStream;
				
				try
				{
					XmlSerializer	ser			= new XmlSerializer(DynXmlType);
					return ser.Deserialize(xmlStream);
				}
				catch(Exception ex)
				{
					// The error is logged and then rethrown, and the finally block closes the
					// stream whether or not deserialization succeeds.
					DebugOutput.WriteLine(@"---> Preferences.DynamicObj:  Error: " + ex.Message, MessageDepth.MIN);
					
					throw ex;
				}
				finally
				{
					xmlStream.Close();
				}
			}
		}

		protected Stream XmlStream
		{
			get
			{
				// The file is opened read-only with read sharing, so other readers can open the
				// manifest at the same time.
				return new FileStream(GetValue("DefaultsDirectory")
					+ "\\manifest.xml",
					FileMode.Open, FileAccess.Read, FileShare.Read);
			}
		}

		public static Manifest Manifest
		{
			get { return m_manifest; }
		}

		public static string[] ViewList
		{
			get
			{
				return m_viewList;
			}
		}

		public static void SetElement( object key, object val )		//Add/Overwrite a key's value to the hashtable
		{
			// The table is created lazily, so SetElement works before anything else. GetValue and
			// PreferencesTable throw until it has run once.
			if( m_prefs == null )
			{
				m_prefs = new Hashtable();
			}
			m_prefs[key] = val;
		}

		public static bool DoesKeyExist( object key )
		{
			return (key != null && m_prefs.ContainsKey(key));
		}

		public static object GetValue( object key )		//Retrieve the value of a specified key
		{
			if( m_prefs == null )
			{
				throw new NullReferenceException("-> Preferences.GetValue(): Cannot get an element until at least one is set.");
			}
			// Hashtable returns null for a key it does not hold, so a missing preference comes
			// back as null rather than raising an error.
			return m_prefs[key];
		}

			//Read-Only properties
		public static Hashtable PreferencesTable
		{
			get
			{
				if( m_prefs == null )
				{
					throw new NullReferenceException("---> Preferences.PreferencesTable: Preference table is null.  An element must be set first.");
				}
				return m_prefs;
			}
		}

		public static void LoadPreferences()
		{
			SetManifestValuesToContainer();
			SetDebugOptions();
			OpenDebugOutputSources();
		}

		public static ManifestDfA GetDfASection()
		{
			return Manifest.DfA;
		}

		protected static void SetManifestValuesToContainer()
		{
			// Each entry is stored under its name, so a name that appears twice keeps the later
			// value.
			foreach( ManifestValue manValue in Manifest.ValueList )
			{
				object			val			= GetValueType(manValue);
				SetElement(manValue.name, val);
			}
		}

		private static object GetValueType(ManifestValue manValue)
		{
			object				retVal		= null;
			// The dataType match is case-sensitive, and a Parse failure propagates. For example,
			// dataType "integer" with Value "42" stores a boxed Int32 42, and "intPtr" is parsed
			// as a 32-bit integer before the conversion.
			if( manValue.dataType.Equals("boolean") )
				retVal = Boolean.Parse(manValue.Value);
			else if( manValue.dataType.Equals("double") )
				retVal = Double.Parse(manValue.Value);
			else if( manValue.dataType.Equals("integer") )
				retVal = Int32.Parse(manValue.Value);
			else if( manValue.dataType.Equals("intPtr") )
			{
				retVal = (IntPtr)Int32.Parse(manValue.Value);
			}
			else if( manValue.dataType.Equals("short") )
				retVal = Int16.Parse(manValue.Value);
			else if( manValue.dataType.Equals("byte") )
				retVal = Byte.Parse(manValue.Value);
			else if( manValue.dataType.Equals("string") )
				retVal = manValue.Value;
			else
				retVal = manValue.Value.ToString();

			return retVal;
		}

		protected static void SetViewList()
		{
			m_viewList = Manifest.ViewList;
		}

		protected static void SetDynXmlAssemblyName()
		{
			ManifestDynamicAssemblies		dynAssemblies		= Manifest.DynamicAssemblies;
			SetElement("DynamicXmlAssembly", dynAssemblies.DynamicXmlAssembly);
		}

		protected static void SetDebugOptions()
		{
			ManifestDebuggingDebugDefaults				manDefs				= Manifest.Debugging.DebugDefaults;
			ManifestDebuggingDebugMethods				manMethods			= Manifest.Debugging.DebugMethods;
			ManifestDebuggingDebugMethodsDebugMethod[]	manMethodItems		= manMethods.DebugMethod;
			string											inputOrder			= manDefs.Debug;
			// Splitting does not trim the parts, so "File, Window" yields " Window", which matches
			// no method type exactly.
			string[]										debugTypes			= inputOrder.Split(',');
			int												debugLevel			= manDefs.DebugLevel;

			// This array runs parallel to debugTypes. Entry i holds the Value of the first
			// DebugMethod whose type equals debugTypes[i], or null when none matches.
			string[]										debugObjs			= new string[debugTypes.Length];
			for( int xx = 0; xx < debugTypes.Length; xx++ )
			{
				string					debugType			= debugTypes[xx];
				foreach( ManifestDebuggingDebugMethodsDebugMethod type in manMethodItems )
				{
					string					methodType			= type.type;
					string					objectClass			= type.Value;
					if( debugType.Equals(methodType) )
					{
						debugObjs[xx] = objectClass;
						break;
					}
				}
			}
			
			SetElement("DebugMethods", debugTypes);
			SetElement("DebugLevel", debugLevel);
			SetElement("DebugObjects", debugObjs);
		}

		protected static void OpenDebugOutputSources()
		{
			// The new object is not kept in a variable here.
			new DebugOutput("Debug Output");
		}
	} //End of class Preferences

} //End of namespace Com.HP.App.HPTools
