using System;

namespace Com.HP.App.HPTools
{
	/// <summary>
	/// Provides class instance methods to extend the accessors, i.e. Contains.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Provides the extension, IsNull, for the Object class that provides IsNull extension method for all objects.
		/// </summary>
		/// <param name="source">Is the object to check for a null reference.</param>
		/// <returns>A boolean denoting a Null reference.</returns>
		public static Boolean IsNull(this Object source)
		{
			// Works on a null receiver, because an extension method is a static call and
			// dereferences nothing.
			return (source == null) ;
		}
		
		/// <summary>
		/// Provides the extension, IsNotNull, for the Object class that provides IsNotNull extension method for all objects.
		/// </summary>
		/// <param name="source">Is the object to check for a null reference.</param>
		/// <returns>A boolean denoting a non-null reference.</returns>
		public static Boolean IsNotNull(this Object source)
		{
			return !(source == null) ;
		}

		/// <summary>
		/// Searches ss source string case insensitive for value string.
		/// </summary>
		/// <param name="source">Primary search string, haystack.</param>
		/// <param name="value">String to find, the needle.</param>
		/// <returns>boolean</returns>
		public static Boolean ContainsCaseInsensitive(this string source, string value)
		{
			// Null on either side counts as not found. A non-null empty needle matches any
			// non-null source, because IndexOf of "" returns 0.
			if (source == null || value == null)
			{
				return false;
			}

			// Invariant culture keeps the result independent of the current thread culture.
			if (source.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}

			return false;
		}
	}
}
