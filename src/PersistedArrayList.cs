/*
 * Makes an ArrayList serializable through ISerializable. GetObjectData writes a version tag and
 * the items as an object array. The deserializing constructor rebuilds the list only when the
 * stored version's major.minor is 1.0, and throws for any other version.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Security.Permissions;

namespace Com.HP.App.HPTools
{
	/// <summary>
	/// Summary description for PersistedArrayList.
	/// </summary>
	///
	[Serializable()]
	public class PersistedArrayList : System.Collections.ArrayList, IObjectPersistence, ISerializable
	{

		/// <summary>
		/// GetObjectData writes this version, and the constructor below checks it on the way back
		/// in.
		/// </summary>
		protected Version _version = new Version("1.0.0.0");

		// Implementation of the ISerializable constructor 
		// This is used during during deserialization.
		protected PersistedArrayList ( 
		SerializationInfo info, StreamingContext context ) 
		{
			// Version.GetType() calls GetType on the Version property's value, which the field
			// initializer has already set, so it yields the System.Version type.
			Version version = (Version)info.GetValue("Version", Version.GetType());
			string sVersion = version.ToString(2);

			switch (sVersion)
			{
			case "1.0":
				AddRange((object[])info.GetValue("Items", typeof(object[])));
				break;
			default:
				string errString = string.Format("PersistedArrayList: Version {0} is not supported.", 
					version.ToString(2));
				throw new SerializationException(errString);
			}
		}
		
		public PersistedArrayList():base()
		{
		}

#region IObjectPersistence implementation

		public Version Version
		{
			get
			{
				return this._version;
			}
			set
			{
				this._version = value;
			}
		}

#endregion

#region ISerializable implementation

		[SecurityPermission(SecurityAction.Demand, 
			SerializationFormatter = true)]
		public void GetObjectData(SerializationInfo info, 
			StreamingContext context)
		{
			// Ensure that the proper version number gets persisted.
			info.AddValue("Version", this.Version);
			// ToArray returns object[], which matches the cast used when the items are read back.
			info.AddValue("Items", this.ToArray());
		}
#endregion
	}
}
