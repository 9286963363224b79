/*
 * Holds the classes that XmlSerializer maps AppInit.xml onto. The root holds a LoadModules list of
 * Module elements. Each module names its class and assembly, the command lines that start, adjust
 * and stop it, and the modules it depends on.
 */
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;


namespace Com.HP.App.HPTools
{
	[XmlRoot(Namespace="", IsNullable=false)]
	public class AppInit
	{
		[XmlArrayItem("Module", IsNullable=false)]
		public AppInitModule[] LoadModules;
	}

	public class AppInitModule
	{
		[XmlAttribute]
		public string name;
		public string ClassName;
		[XmlAttribute]
		public string assembly;
		public string StartupCmdLine;
		public string ModifyRunningOptionsPrefix;
		public string ShutdownCmdLine;

		[XmlArrayItem("Dependency", IsNullable=false)]
		public string[] DependencyList;
	}

}
