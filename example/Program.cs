/*
 * Runs a short walk through the library. It loads preferences from the program's folder, prints a
 * manifest value and writes a line through the debug output. It then stores a persisted string and
 * reads it back, and starts and stops the modules named in AppInit.xml. GreeterModule is the kind
 * of module the manager starts through InitializeModule and stops through ShutDown.
 */
using System;
using System.Collections;
using Com.HP.App.HPTools;
using Com.HP.App.HPTools.HPDebug;

namespace Example
{
	/// <summary>
	/// An application's start-up module, named in AppInit.xml.
	/// </summary>
	public class GreeterModule : IStartupModule
	{
		private bool m_disposed;

		public void InitializeModule(Hashtable modules)
		{
			Console.WriteLine("GreeterModule started");
		}

		public bool ModuleDisposed
		{
			get { return m_disposed; }
		}

		public void ShutDown()
		{
			m_disposed = true;
			Console.WriteLine("GreeterModule shut down");
		}
	}

	public class Program
	{
		public static void Main(string[] args)
		{
			// The object is discarded, but it must be built before the static reads below, which
			// depend on what it loads.
			new Preferences(AppDomain.CurrentDomain.BaseDirectory);
			Console.WriteLine("AppName: " + Preferences.GetValue("AppName"));
			DebugOutput.WriteLine("Written through DebugOutput", 1);

			PersistenceManager.SetObject("Greeting", new PersistedString("Hello, stored"));
			PersistedString stored = (PersistedString)PersistenceManager.GetObject("Greeting");
			Console.WriteLine("Read back: " + stored.StringValue);

			StartupModuleManager modules = new StartupModuleManager();
			modules.ProcessStartupModules("/start", args);
			modules.ProcessStartupModules("/stop", args);
		}
	}
}
