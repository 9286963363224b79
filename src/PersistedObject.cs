using System;
using System.Collections;

namespace Com.HP.App.HPTools
{
	[Serializable()]
	// Used in conjunction with MonitoringTools for logging version status information
	public class PersistedObject
	{
		private Hashtable m_persist;

		public PersistedObject()
		{
			m_persist = new Hashtable();
		}

		/// <summary>
		/// Hashtable returns null for a missing key, so a missing entry and a stored null read the
		/// same.
		/// </summary>
		public object this[string key]
		{
			set
			{
				this.m_persist[key] = value;
			}
			get
			{
				return this.m_persist[key];
			}
		}
	}
}
