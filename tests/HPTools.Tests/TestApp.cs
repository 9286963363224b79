using System;
using System.IO;

namespace Com.HP.App.HPTools.Tests
{
	/// <summary>
	/// Lays out an application's folder, defaults\manifest.xml and AppInit.xml, as a caller ships
	/// it, and loads it through Preferences. Each load gets an AppName of its own, so its log and
	/// storage files are its own too.
	/// </summary>
	internal static class TestApp
	{
		private const string ManifestXml =
			"<Manifest><Debugging><DebugDefaults><Debug>{0}</Debug><DebugLevel>{1}</DebugLevel></DebugDefaults>" +
			"<DebugMethods><DebugMethod type=\"DebugStdOut\">Com.HP.App.HPTools.HPDebug.DebugStdOut</DebugMethod>" +
			"<DebugMethod type=\"DebugLogFile\">Com.HP.App.HPTools.HPDebug.DebugLogFile</DebugMethod></DebugMethods></Debugging>" +
			"<ValueList><Value name=\"AppName\" dataType=\"string\">{2}</Value>" +
			"<Value name=\"MinWorkingSet\" dataType=\"intPtr\">-1</Value><Value name=\"MaxWorkingSet\" dataType=\"intPtr\">-1</Value>{3}</ValueList>" +
			"<DfA><CarePack appID=\"care\"><RegKey hive=\"HKLM\">Software\\Care</RegKey></CarePack></DfA></Manifest>";

		public static string Write(string values, string debug, int level, string appInitModules)
		{
			string root = Path.Combine(Path.GetTempPath(), "hptools-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "defaults"));
			string appName = "Test" + Guid.NewGuid().ToString("N").Substring(0, 8);
			File.WriteAllText(Path.Combine(root, "defaults", "manifest.xml"), string.Format(ManifestXml, debug, level, appName, values));
			if (appInitModules != null)
			{
				File.WriteAllText(Path.Combine(root, "AppInit.xml"), "<AppInit><LoadModules>" + appInitModules + "</LoadModules></AppInit>");
			}
			return root;
		}

		public static string Load(string values = "", string debug = "DebugStdOut", int level = 3, string appInitModules = null)
		{
			string root = Write(values, debug, level, appInitModules);
			new Preferences(root);
			return root;
		}

		/// <summary>
		/// What the action writes to the console, the debug output's DebugStdOut among it. Each line
		/// is handed to onLine, where there is one, on the thread that writes it.
		/// </summary>
		public static string Capture(Action action, Action<string> onLine = null)
		{
			TextWriter console = Console.Out;
			StringWriter text = new LineWriter(onLine);
			Console.SetOut(TextWriter.Synchronized(text));
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			return text.ToString();
		}

		private class LineWriter : StringWriter
		{
			private readonly Action<string> m_onLine;

			public LineWriter(Action<string> onLine)
			{
				m_onLine = onLine;
			}

			public override void WriteLine(string value)
			{
				base.WriteLine(value);
				if (m_onLine != null)
				{
					m_onLine(value);
				}
			}
		}
	}
}
