/*
 * Checks StartupModuleManager against AppInit.xml entries that name the recording modules declared
 * here. Modules start on their start command line, or on an empty one when they have none, and
 * stop on their shutdown line. They take running options through a prefixed parameter, and their
 * dependencies are started first and handed in. RecordingModule.Events is static, so Manager
 * clears it after loading each application.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

namespace Com.HP.App.HPTools.Tests
{
	/// <summary>
	/// A caller's start-up module; what happens to it is kept in Events.
	/// </summary>
	public class RecordingModule : IStartupModule
	{
		/// <summary>
		/// Static so that every instance and subclass adds to one list in call order;
		/// GetType().Name tells which class wrote.
		/// </summary>
		public static List<string> Events = new List<string>();
		public Hashtable Dependencies;
		private bool m_disposed;

		public void InitializeModule(Hashtable modules)
		{
			Dependencies = modules;
			Events.Add(GetType().Name + " started");
		}

		public bool ModuleDisposed
		{
			get { return m_disposed; }
		}

		public void ShutDown()
		{
			m_disposed = true;
			Events.Add(GetType().Name + " shut down");
		}
	}

	public class DependencyModule : RecordingModule
	{
	}

	public class OptionsModule : RecordingModule, IModifyRunningOptions
	{
		public virtual bool StartIfStopped
		{
			get { return true; }
		}

		public void ModifyRunningOptions(string[] args)
		{
			Events.Add(GetType().Name + " options " + string.Join(" ", args));
		}
	}

	/// <summary>
	/// Reports false, so an options command leaves this module unstarted while it is stopped.
	/// </summary>
	public class StayStoppedModule : OptionsModule
	{
		public override bool StartIfStopped
		{
			get { return false; }
		}
	}

	public class StartupModuleManagerTests
	{
		private static string Module(string name, string className, string children)
		{
			// Each module is loaded by class name from this test assembly.
			return "<Module name=\"" + name + "\" assembly=\"HPTools.Tests\"><ClassName>Com.HP.App.HPTools.Tests." + className +
				"</ClassName>" + children + "</Module>";
		}

		private static StartupModuleManager Manager(string modules)
		{
			TestApp.Load(appInitModules: modules);
			RecordingModule.Events.Clear();
			return new StartupModuleManager();
		}

		[Fact]
		public void StartsByCommandLineAndShutsDownByCommandLine()
		{
			StartupModuleManager manager = Manager(
				Module("main", "RecordingModule", "<StartupCmdLine>/start</StartupCmdLine><ShutdownCmdLine>/stop</ShutdownCmdLine>"));

			manager.ProcessStartupModules("/start", new string[0]);
			IStartupModule started = manager.GetModule("main");
			// A second /start while the module runs does not start it again; Events shows a single
			// start.
			manager.ProcessStartupModules("/start", new string[0]);
			manager.ProcessStartupModules("/stop", new string[0]);

			Assert.IsType<RecordingModule>(started);
			Assert.True(started.ModuleDisposed);
			Assert.Null(manager.GetModule("main"));
			Assert.Null(manager.GetModule("unknown"));
			Assert.Equal(new[] { "RecordingModule started", "RecordingModule shut down" }, RecordingModule.Events);
		}

		[Fact]
		public void AModuleWithoutStartupCmdLineStartsOnAnEmptyParameter()
		{
			StartupModuleManager manager = Manager(
				Module("always", "OptionsModule", "") +
				Module("onDemand", "RecordingModule", "<StartupCmdLine>/start</StartupCmdLine>"));

			// Only the module without StartupCmdLine reacts to an empty or null parameter. The
			// first call starts it without passing options, and the second, with the module
			// running, passes b to ModifyRunningOptions. onDemand is never started.
			manager.ProcessStartupModules("", new[] { "a" });
			manager.ProcessStartupModules(null, new[] { "b" });
			manager.Shutdown();

			Assert.Equal(new[] { "OptionsModule started", "OptionsModule options b", "OptionsModule shut down" }, RecordingModule.Events);
		}

		[Fact]
		public void APrefixedParameterModifiesRunningOptions()
		{
			StartupModuleManager manager = Manager(
				Module("options", "OptionsModule", "<StartupCmdLine>/start</StartupCmdLine><ModifyRunningOptionsPrefix>/set</ModifyRunningOptionsPrefix>") +
				Module("stopped", "StayStoppedModule", "<ModifyRunningOptionsPrefix>/set</ModifyRunningOptionsPrefix>"));

			// The prefix matches /set:x, so OptionsModule, not yet running, is started because
			// StartIfStopped is true and then receives x. StayStoppedModule stays unstarted.
			manager.ProcessStartupModules("/set:x", new[] { "x" });
			manager.ProcessStartupModules("/set:y", new[] { "y" });

			Assert.Equal(new[] { "OptionsModule started", "OptionsModule options x", "OptionsModule options y" }, RecordingModule.Events);
			Assert.Null(manager.GetModule("stopped"));
		}

		[Fact]
		public void DependenciesStartFirstAndAreHandedToTheModule()
		{
			StartupModuleManager manager = Manager(
				Module("main", "RecordingModule", "<StartupCmdLine>/start</StartupCmdLine><DependencyList><Dependency>dep</Dependency></DependencyList>") +
				Module("dep", "DependencyModule", "<StartupCmdLine>/dep</StartupCmdLine>"));

			manager.ProcessStartupModules("/start", new string[0]);

			// dep starts before main even though main is listed first, and main is handed a table
			// keyed by dependency name that holds that same instance.
			Assert.Equal(new[] { "DependencyModule started", "RecordingModule started" }, RecordingModule.Events);
			RecordingModule main = (RecordingModule)manager.GetModule("main");
			Assert.Same(manager.GetModule("dep"), main.Dependencies["dep"]);
		}
	}
}
