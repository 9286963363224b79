using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Com.HP.App.HPTools.Registry
{
	public interface IRegistry
	{
		void SetDwordValue(RegistryHive hive, string path, string key, uint value);
		void SetStringValue(RegistryHive hive, string path, string key, string value);
		void SetMultiStringValue(RegistryHive hive, string path, string key, List<string> value);
		void SetBinaryValue(RegistryHive hive, string path, string key, byte[] value);
		string ReadStringValue(RegistryHive hive, string path, string key);
		uint ReadDwordValue(RegistryHive hive, string path, string key);
		List<string> ReadMultiStringValue(RegistryHive hive, string path, string key);
		byte[] ReadBinaryValue(RegistryHive hive, string path, string key);
		List<string> GetSubKeyNames(RegistryHive hive, string path);
		bool DoesRegistryKeyExist(RegistryHive hive, string path, string key);
	}

	[Serializable]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[XmlRoot("Hive", Namespace = "http://www.printvendor.example/schemas/imaging/con/eprintfwupdate/printersimulator/2010/04/29", IsNullable = false)]
	[XmlType(Namespace = "http://www.printvendor.example/schemas/imaging/con/eprintfwupdate/printersimulator/2010/04/29")]
	public enum RegistryHive
	{
		ClassesRoot,
		CurrentUser,
		LocalMachine,
		Users,
		CurrentConfig,
	}
}
