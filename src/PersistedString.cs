using System;
using System.Runtime.Serialization;


namespace Com.HP.App.HPTools
{
    /// <summary>
    /// With ISerializable, formatters use GetObjectData and the protected constructor. The keys
    /// "Version" and "StringValue" must match on both sides.
    /// </summary>
    [Serializable]
    public class PersistedString : IObjectPersistence, ISerializable
    {
        #region Supplemental Members Declaration and Implementation

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        protected PersistedString( SerializationInfo info, StreamingContext context )
        {
            Version v = (Version)info.GetValue( "Version", Version.GetType() );

            switch ( v.ToString( 2 ) )
            {
                case "1.0":
                    _str = info.GetString( "StringValue" );
                    break;
                default:
                    string message = string.Format( "PersistedString: Version {0} is not supported.", v.ToString( 2 ) );
                    throw new SerializationException( message );
            }
        }


        #endregion // End Supplemental Members Declaration and Implementation

        #region Public Members Declaration and Implementation

        /// <summary>
        /// A convenient default constructor.
        /// </summary>
        public PersistedString()
        {
            // The string constructor below accepts null; only this constructor guarantees a
            // non-null string.
            _str = string.Empty;
        }

        /// <summary>
        /// A convenient encapsulated default constructor.
        /// </summary>
        public PersistedString( string str )
        {
            _str = str;
        }

        public string StringValue
        {
            get
            {
                return _str; 
            }
            set
            {
                _str = value; 
            }
        }

        public Version Version
        {
            get
            {
                return _version;
            }

            set
            {
                _version = value;
            }
        }

        /// <summary>
        /// Implemented method for the ISerializable interface; provide the custom serialization
        /// scheme here.
        /// </summary>
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // Writes whatever Version holds. Setting it to, for example, 1.1 produces data that
            // this class's own deserialization constructor rejects.
            info.AddValue( "Version", Version ); // Serialize version into info
            info.AddValue( "StringValue", _str );   // Serialize string into info
        }


        #endregion // End Public Members Declaration and Implementation

        #region Private Members

        /// <summary>
        /// protected, private data member will hold the actual string
        /// </summary>
        protected string _str;

        /// <summary>
        /// version thru 3.5
        /// </summary>
        protected Version _version = new Version("1.0.0.0");

        #endregion // End Private Members

    }
}
