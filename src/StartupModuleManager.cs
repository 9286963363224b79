/*
 * Starts, reconfigures and stops modules listed in AppInit.xml according to a command-line
 * parameter. ProcessStartupModules loads the list and must run before the other lookups. For each
 * entry it first starts the entry's dependencies through ProcessDependencyList, then gets or
 * creates a Module wrapper in _modules, keyed by the entry's name. A Module loads its class by
 * assembly and class name and hands it the started dependencies. After every start or stop it
 * forces a garbage collection and resets the process working set.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Com.HP.App.HPTools.HPDebug;

namespace Com.HP.App.HPTools
{
	public class StartupModuleManager
	{
		private Type	_xmlType;
		private AppInit	_appModules;
		private string	_xmlPath;
		/// <summary>
		/// Maps each module name to its Module wrapper. Entries remain after shutdown, so a later
		/// start reuses the same wrapper and its dependency table.
		/// </summary>
		private Hashtable _modules;

		public StartupModuleManager()
		{
			_modules = new Hashtable();
		}
		
		public void ProcessStartupModules(string param, string[] args)
		{
			// Sets up _appModules, which GetAppInitModule and ProcessDependencyList read, so this
			// method must run before them.
			_xmlPath = (string)Preferences.GetValue("RootDirectory") + "\\AppInit.xml";

			Assembly assembly	= Assembly.Load("HPTools");
			_xmlType			= assembly.GetType("Com.HP.App.HPTools.AppInit", true);
			// Each call rereads and deserializes the file, so edits to AppInit.xml take effect on
			// the next call.
			_appModules			= (AppInit)DynamicObj;

			foreach (AppInitModule module in _appModules.LoadModules)
			{
				// With a non-empty param, each entry is tested in order: an exact match on the
				// startup command, then param beginning with the modify prefix, then an exact
				// match on the shutdown command. Only the first test that matches acts.
				if (param != null && !param.Equals(string.Empty))
				{
					if (module.StartupCmdLine != null && module.StartupCmdLine.Equals(param))
					{
						// Dependencies are started before the module is looked up, even when the
						// module itself is already running.
						Hashtable dependencyList = ProcessDependencyList(module.DependencyList);
						Module theModule = GetModule(module, dependencyList);
						if (theModule.Status == ModuleStatus.Stopped)
						{
							DebugOutput.WriteLine(
								"ModuleManager.ProcessStartupModules(), module name: {0}", 
								3, 
								module.ClassName);

							theModule.InitModule(module);
						}
					}
					else if (module.ModifyRunningOptionsPrefix != null && param.StartsWith(module.ModifyRunningOptionsPrefix))
					{
						Hashtable dependencyList = ProcessDependencyList(module.DependencyList);
						Module theModule = GetModule(module, dependencyList);
						// StartModule is asked only when the module is stopped. A running module,
						// or one that declined to start, still reaches ModifyRunningModule, which
						// does nothing while the wrapper holds no instance.
						if (theModule.Status == ModuleStatus.Stopped &&
							theModule.StartModule(module))
						{
							// The module said OK to start up.
							theModule.InitModule(module);
						}
						theModule.ModifyRunningModule(args);
					}
					else if (module.ShutdownCmdLine != null && module.ShutdownCmdLine.Equals(param))
					{
						Hashtable dependencyList = ProcessDependencyList(module.DependencyList);
						Module theModule = GetModule(module, dependencyList);
						if (theModule.Status == ModuleStatus.Running)
						{
							theModule.ShutDownModule();
						}
					}
				}
				else if (module.StartupCmdLine == null)
				{
					// With no param, only entries without a startup command act: stopped ones are
					// started and running ones receive args.
					Hashtable dependencyList = ProcessDependencyList(module.DependencyList);
					Module theModule = GetModule(module, dependencyList);
					if (theModule.Status == ModuleStatus.Stopped)
					{
						theModule.InitModule(module);
					}
					else
					{
						theModule.ModifyRunningModule(args);
					}
				}
			}
		}

		/// <summary>
		/// The dependency table is kept only when the wrapper is first created. For an existing
		/// wrapper, dependencyModules is ignored.
		/// </summary>
		private Module GetModule(AppInitModule appInitModule, Hashtable dependencyModules)
		{
			Module module = null;
			if (!_modules.ContainsKey(appInitModule.name))
			{
				module = new Module(dependencyModules);
				_modules.Add(appInitModule.name, module);
			}
			else
			{
				module = (Module)_modules[appInitModule.name];
			}

			return module;
		}

		/// <summary>
		/// Returns null for an unknown name and also for a known module that is stopped, since its
		/// wrapper then holds no instance.
		/// </summary>
		public IStartupModule GetModule(string moduleName)
		{
			if (_modules.ContainsKey(moduleName))
			{
				Module module = (Module)_modules[moduleName];
				return module.StartupModule;
			}
			else
			{
				return null;
			}
		}

		// This will shutdown any running modules.
		public void Shutdown()
		{
			// Every wrapper is asked to shut down; one that is already stopped just resets its
			// status again.
			foreach (string key in _modules.Keys)
			{
				Module module = (Module)_modules[key];
				module.ShutDownModule();
			}
		}


		/// <summary>
		/// The file is opened before the try, so a missing file throws from XmlStream without being
		/// logged here. Deserialization errors are logged and rethrown after the finally block
		/// closes the stream.
		/// </summary>
		protected object DynamicObj
		{
			get 
			{
				// Extract data from XML Stream deserializing it.
				Stream str = XmlStream;

				try
				{
					XmlSerializer xs = new XmlSerializer(_xmlType);
					return xs.Deserialize(str);
				}
				catch (Exception e)
				{
					Com.HP.App.HPTools.HPDebug.DebugOutput.WriteLine("---> Device.DynamicObj:  Error: " + e.Message, MessageDepth.MIN);
					throw e;
				}
				finally
				{
					str.Close();
				}
			}
		}

		protected Stream XmlStream
		{
			// Every read of this property opens a new stream, which the caller must close.
			get {return new System.IO.FileStream(_xmlPath, FileMode.Open, FileAccess.Read, FileShare.Read);}
		}

		protected AppInitModule GetAppInitModule(string moduleName)
		{
			foreach (AppInitModule module in _appModules.LoadModules)
			{
				if (module.name.Equals(moduleName))
				{
					return module;
				}
			}

			return null;
		}

		/// <summary>
		/// Maps each dependency name to its started IStartupModule and never returns null; a null
		/// list gives an empty table. A known dependency is started if stopped; an unknown one is
		/// created and started after its own dependencies, recursively. Names not listed in
		/// AppInit.xml are skipped. For example, for ["B"] where B needs C and neither exists yet,
		/// C is created and started first, then B with {C}, and the result is {B}.
		/// </summary>
		protected Hashtable ProcessDependencyList(string[] dependencyList)
		{
			Hashtable retHashtable = null;

			if (dependencyList != null)
			{
				retHashtable = new Hashtable(dependencyList.Length);

				foreach (string module in dependencyList)
				{
					// Hashtable.Contains checks keys, the same as ContainsKey.
					if (_modules.Contains(module))
					{
						Module newModule = (Module)_modules[module];

						AppInitModule appInitModule = GetAppInitModule(module);
						if (appInitModule != null)
						{
							if (newModule.Status == ModuleStatus.Stopped)
							{
								newModule.InitModule(appInitModule);
							}

							retHashtable.Add(appInitModule.name, newModule.StartupModule);
						}
					}
					else 
					{
						AppInitModule appInitModule = GetAppInitModule(module);
						if (appInitModule != null)
						{
							Hashtable subDependencyList = ProcessDependencyList(appInitModule.DependencyList);
							Module newModule = new Module(subDependencyList);
							newModule.InitModule(appInitModule);
							_modules.Add(appInitModule.name, newModule);
							retHashtable.Add(appInitModule.name, newModule.StartupModule);
						}
					}
				}

				return retHashtable;
			}
			else
			{
				if (retHashtable == null)
				{
					retHashtable = new Hashtable();
				}

				return retHashtable;
			}
		}
	}

	/// <summary>
	/// Wraps one module instance together with its status and the dependency table it is
	/// initialized with.
	/// </summary>
	class Module
	{
		/// <summary>
		/// Win32 call used by RefreshMemory to set the working set bounds of the current process.
		/// </summary>
		[DllImport("kernel32.dll")]
		private static extern int SetProcessWorkingSetSize(IntPtr process,IntPtr minimumWorkingSetSize, IntPtr maximumWorkingSetSize);

		#region Instance Variables
		private IStartupModule _theModule;
		private ModuleStatus _moduleStatus;
		private Hashtable _loadedModules;
		#endregion

		public Module(Hashtable loadedModules)
		{
			_loadedModules = loadedModules;
			_moduleStatus = ModuleStatus.Stopped;
		}

		public object this[string key]
		{
			get { return _loadedModules[key]; }
		}

		public IStartupModule StartupModule
		{
			get { return _theModule; }
		}

		/// <summary>
		/// Reading the status has a side effect: a module that reports itself disposed is shut down
		/// here, so it then reads as Stopped.
		/// </summary>
		public ModuleStatus Status
		{
			get
			{
				if (_theModule != null && _theModule.ModuleDisposed)  
				{
					ShutDownModule();
				}

				return _moduleStatus;
			}
		}

		/// <summary>
		/// The class needs a public parameterless constructor and must implement IStartupModule.
		/// Any earlier instance is replaced without ShutDown, which is why callers check for
		/// Stopped first. If loading or InitializeModule throws, the status is not set to Running.
		/// </summary>
		public void InitModule(AppInitModule module)
		{
			Assembly assembly	= Assembly.Load(module.assembly);
			Type ClassType		= assembly.GetType(module.ClassName);
			_theModule			= (IStartupModule)Activator.CreateInstance(ClassType);

			// Give the module the opertunity to recive feedback from other modules it depends on.
			_theModule.InitializeModule(_loadedModules);
			_moduleStatus = ModuleStatus.Running;
			RefreshMemory();
		}

		/// <summary>
		/// Creates a throwaway instance only to read StartIfStopped. A load failure, or a class
		/// that does not implement IModifyRunningOptions, is logged and answered false.
		/// </summary>
		public bool StartModule(AppInitModule module)
		{
			if (_moduleStatus == ModuleStatus.Stopped)
			{
				try
				{
					Assembly assembly = Assembly.Load(module.assembly);
					Type classType = assembly.GetType(module.ClassName);
					IModifyRunningOptions theModule =
						(IModifyRunningOptions) Activator.CreateInstance(classType);
					if (theModule.StartIfStopped)
					{
						return true;
					}
				}
				catch (Exception e)
				{
					DebugOutput.WriteLine("Module.StartModule(), {0}", 3, e.Message);
				}
			}

			return false;
		}
		
		/// <summary>
		/// Only an instance implementing IModifyRunningOptions receives args. Any other instance,
		/// or a null one, is ignored.
		/// </summary>
		public void ModifyRunningModule(String[] args)
		{
			IModifyRunningOptions modifyRunningOptions = _theModule as IModifyRunningOptions;
			if (modifyRunningOptions != null)
			{
				modifyRunningOptions.ModifyRunningOptions(args);
			}
		}

		/// <summary>
		/// ShutDown is skipped for an instance that has already disposed itself. Either way the
		/// instance is released and the status becomes Stopped.
		/// </summary>
		public void ShutDownModule()
		{
			if (_theModule != null &&!_theModule.ModuleDisposed)
			{
				_theModule.ShutDown();
			}
			
			_theModule			= null;
			_moduleStatus		= ModuleStatus.Stopped;
			RefreshMemory();
		}

		protected void RefreshMemory()
		{
			// Both preferences must hold boxed IntPtr values. The casts sit outside the try, so a
			// missing or differently typed preference throws to the caller of InitModule or
			// ShutDownModule.
			IntPtr minWorkingSet;
			IntPtr maxWorkingSet;

			// Check to see if we have stored preferences
			minWorkingSet = (IntPtr)Preferences.GetValue("MinWorkingSet");

			maxWorkingSet = (IntPtr)Preferences.GetValue("MaxWorkingSet");

			// Try to reset the min and max working sets immediately.
			try
			{
				// Garbage and pending finalizers are cleared before the working set is reset. This
				// runs after every start and stop.
				GC.Collect();
				GC.WaitForPendingFinalizers();

				// Only the NT-family Windows platform makes the working-set call.
				if(Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					SetProcessWorkingSetSize((System.Diagnostics.Process.GetCurrentProcess()).Handle, minWorkingSet, maxWorkingSet);
				}
			}
			catch (Exception ex)
			{
				DebugOutput.WriteLine("FrameworkUIForm.RefreshMemory(): {0}", 3, ex.Message);
			}
		}
	}
}
