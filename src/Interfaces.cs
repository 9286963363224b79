/*
 * Contracts for start-up modules that initialize from a shared Hashtable and shut down, for
 * changing options while running, and for versioned serializable objects.
 */
using System;
using System.Management;
using System.Runtime.Serialization;

namespace Com.HP.App.HPTools
{
	public interface IModifyRunningOptions
	{
		void ModifyRunningOptions(string[] args);
		bool StartIfStopped{	get; }
	}

	public interface IObjectPersistence : ISerializable
	{
		Version Version{ get; }
	}

	public interface IStartupModule
	{
		void InitializeModule(System.Collections.Hashtable modules);
		bool ModuleDisposed{ get; }
		void ShutDown();
	}

	public enum ModuleStatus
	{
		Running,
		Stopped
	}
}
