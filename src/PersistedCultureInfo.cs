/*
 * Wraps a CultureInfo so it can be serialized through ISerializable along with a version tag. A
 * new instance starts with the current culture. GetObjectData writes the version and the culture.
 * The deserializing constructor reads the culture back only when the stored version's major.minor
 * is 1.0.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;

namespace Com.HP.App.HPTools
{
	/// <summary>
	/// Summary description for PersistedCultureInfo.
	/// </summary>
	///
	[Serializable()]
	public class PersistedCultureInfo : IObjectPersistence, ISerializable
	{
		/// <summary>
		/// Holds the culture that CurrentCulture returns and that GetObjectData writes.
		/// </summary>
		protected CultureInfo _cultureInfo;
		protected Version _version = new Version("1.0.0.0");

		// Implementation of the ISerializable constructor 
		// This is used during during deserialization.
		protected PersistedCultureInfo( 
			SerializationInfo info, StreamingContext context )
		{
			// The field initializer runs before this body, so Version is not null when GetType is
			// called on it.
			Version version = (Version)info.GetValue("Version", Version.GetType());
			string sVersion = version.ToString(2);

			switch (sVersion)
			{
				case "1.0":
					this._cultureInfo = (CultureInfo)info.GetValue("CultureInfo", typeof(CultureInfo));
					break;
				default:
					string errString = string.Format("PersistedCultureInfo: Version {0} is not supported.", 
						version.ToString(2));
					throw new SerializationException(errString);
			}

		}
		

		public PersistedCultureInfo() : base()
		{
			// The culture is captured once, at construction, and does not follow later changes to
			// the thread's culture.
			this._cultureInfo = CultureInfo.CurrentCulture;
		}

		public CultureInfo CurrentCulture
		{
			get
			{
				return this._cultureInfo;
			}
			set
			{
				this._cultureInfo = value;
			}
		}

		#region IObjectPersistence implementation

		public Version Version
		{
			get
			{
				this._version = new Version("1.0.0.0");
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

			// Add the culture info to the serialized data.
			info.AddValue("CultureInfo", this._cultureInfo);
		}
		#endregion
	}
}
