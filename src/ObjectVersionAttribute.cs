using System;

namespace Com.HP.App.HPTools
{
    /// <summary>
    /// this attribute allows you to be flexible with persisted object versioning
    /// in your class definitions. This attribute just allows you to suggest a version
    /// (major.minor.revision.build) to an object as it is serialized or deserialized.
    /// There is a little bit of code that performs major.minor comparison during
    /// serializing or deserializing of an object that has this attribute applied.
    /// </summary>
    [ Serializable ]
    [AttributeUsage(AttributeTargets.Class)]    
    public class ObjectVersionAttribute : Attribute
    {
        /// <summary>
        /// Protected accessor for the encapsulated version object
        /// </summary>
        private Version _version;

        /// <summary>
        /// Provide accessors to construct this attribute properly
        /// </summary>
        /// <param name="version">A string containing a contextual version of the object
        /// format, taking the form of {major}.{minor}.{revision}.{build}</param>
        public ObjectVersionAttribute( string version )
        {
            // Version(string) needs two to four numeric parts. "1.0" is accepted; "1" throws
            // ArgumentException and null throws ArgumentNullException. Because this is an
            // attribute, it throws when the attribute is read through reflection.
            _version = new Version(version);
        }

        /// <summary>
        /// A public accessor method to obtain the version.
        /// </summary>
        public virtual System.Version Version
        {
            // This is the same Version object, not a copy.
            get { return _version; }
        }
    }
}
