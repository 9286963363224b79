using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Security.Permissions;

namespace Com.HP.App.HPTools
{
	/// <summary>
	/// Summary description for PersistedHashtable.
	/// </summary>
	///
	[Serializable()]
	public class PersistedHashtable : System.Collections.Hashtable, IObjectPersistence, ISerializable
	{
		protected Version _version = new Version("1.0.0.0");

		public PersistedHashtable() : base()
		{
		}

		// Implementation of the ISerializable constructor 
		// This is used during during deserialization.
		protected PersistedHashtable( 
			SerializationInfo info, StreamingContext context ) : base(info, context)

		{
			// Only major.minor are checked, so any 1.0.x.y stream loads and every other version
			// throws.
			Version version = (Version)info.GetValue("PersistedHashtableVersion", Version.GetType());
			string sVersion = version.ToString(2);

			switch (sVersion)
			{
				case "1.0":
					break;
				default:
				string errString = string.Format("PersistedHashtable: Version {0} is not supported.", 
					version.ToString(2));
				throw new SerializationException(errString);
			}
		}
		#region IObjectPersistence implementation

		public Version Version
		{
			get
			{
				return this._version;
			}
		}

		#endregion

		#region ISerializable implementation

		[SecurityPermission(SecurityAction.Demand,
			 SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, 
			StreamingContext context)
		{
			// Ensure that the proper version number gets persisted, under a name apart from the
			// "Version" counter that Hashtable stores.
			info.AddValue("PersistedHashtableVersion", this.Version);

			// Invoke the parent class' implementation of this method.
			base.GetObjectData(info, context);
		}
		#endregion
	}
}
