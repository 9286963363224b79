using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Security.Permissions;

namespace Com.HP.App.HPTools
{
	/// <summary>
	/// Summary description for UniqueStringCollection.
	/// </summary>
	///
    [Serializable()]
    public class UniqueStringCollection : StringCollection, IObjectPersistence, ISerializable
	{
		#region Members

		/// <summary>
		/// The _version of UniqueStringCollection
		/// </summary>
		static Version _version = new Version(1, 0);

		#endregion

		public UniqueStringCollection():base()
		{
		}


		/// <summary>
		/// Adds a unique element to the unique string collection
		/// </summary>
		/// <param name="str">The string element to add to the collection</param>
		/// <returns>The index of the item added, or IndexOf(str) if already in Collection</returns>
		public int Add(string str)
		{
			// Both Contains and IndexOf scan the whole list, so each Add costs linear time.
			if(Contains(str))
			{
				return IndexOf(str);
			}
			return base.Add(str);
		}


		/// <summary>
		/// Returns whether two UniqueStringCollections are equal
		/// </summary>
		/// <param name="inList">The other UniqueStringCollection</param>
		/// <returns>True if they have the same count and every element of inList is contained in this collection</returns>
		public bool IsEqual(UniqueStringCollection inList)
		{
			// Equal counts plus containment prove set equality only because neither side holds
			// duplicates. Order is ignored.
			if (inList.Count != this.Count)
			{
				return false;
			}
			foreach(string e in inList)
			{
				if(!this.Contains(e))
				{
					return false;
				}
			}
			return true;
		}


		#region IObjectPersistence implementation

		/// <summary>
		/// The version is static and fixed at 1.0; the setter ignores the value it is given.
		/// </summary>
		public Version Version
		{
			get
			{
				return UniqueStringCollection._version;
			}
			set
			{
			}
		}

		#endregion


		#region Serialization methods

        // Implementation of the ISerializable constructor 
        // This is used during during deserialization.
        public UniqueStringCollection( SerializationInfo info, StreamingContext context )
        {
            string[] list = (string[])info.GetValue("UniqueStringCollection", typeof(string[]));
            // AddRange goes around the unique Add, so any duplicates in the stream are kept.
            AddRange(list);
        }

        [SecurityPermission(SecurityAction.Demand,
            SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The contents are stored as a plain string[] under the one name the deserializing
            // constructor reads back.
            string[] list = new string[Count];
            CopyTo(list, 0);
            info.AddValue("UniqueStringCollection", list);
        }
        #endregion
    }
}
