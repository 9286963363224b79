/*
 * Checks how Preferences loads defaults\manifest.xml under a root folder into a static table. It
 * covers typed values, the entries derived from the root and the debugging section, and
 * constructor overrides. It also covers the exceptions for a missing or unparsable manifest. Each
 * test constructs Preferences over a root of its own before reading.
 */
using System;
using System.IO;
using System.Reflection;
using Com.HP.App.HPTools.HPDebug;
using Xunit;

namespace Com.HP.App.HPTools.Tests
{
	public class PreferencesTests
	{
		[Fact]
		public void ManifestValuesAreReadIntoTypedValues()
		{
			string root = TestApp.Load(
				"<Value name=\"Flag\" dataType=\"boolean\">true</Value>" +
				"<Value name=\"Ratio\" dataType=\"double\">2.5</Value>" +
				"<Value name=\"Count\" dataType=\"integer\">42</Value>" +
				"<Value name=\"Handle\" dataType=\"intPtr\">7</Value>" +
				"<Value name=\"Small\" dataType=\"short\">-3</Value>" +
				"<Value name=\"Octet\" dataType=\"byte\">255</Value>" +
				"<Value name=\"Other\" dataType=\"guid\">raw</Value>",
				"DebugStdOut,DebugLogFile", 2);

			// Each dataType gives its own .NET type. An unknown type such as guid leaves the text
			// as a string.
			Assert.Equal(true, Preferences.GetValue("Flag"));
			Assert.Equal(2.5, Preferences.GetValue("Ratio"));
			Assert.Equal(42, Preferences.GetValue("Count"));
			Assert.Equal(new IntPtr(7), Preferences.GetValue("Handle"));
			Assert.Equal((short)-3, Preferences.GetValue("Small"));
			Assert.Equal((byte)255, Preferences.GetValue("Octet"));
			Assert.Equal("raw", Preferences.GetValue("Other"));
			Assert.StartsWith("Test", (string)Preferences.GetValue("AppName"));
			// Besides the listed values, the table holds entries built from the root and the
			// Debugging section. DefaultsDirectory is the root plus \defaults, and DebugMethods
			// holds the names in Debug. DebugObjects holds the class names those names map to.
			Assert.Equal(root + @"\defaults", Preferences.GetValue("DefaultsDirectory"));
			Assert.Equal(new[] { "DebugStdOut", "DebugLogFile" }, (string[])Preferences.GetValue("DebugMethods"));
			Assert.Equal(new[] { "Com.HP.App.HPTools.HPDebug.DebugStdOut", "Com.HP.App.HPTools.HPDebug.DebugLogFile" },
				(string[])Preferences.GetValue("DebugObjects"));
			Assert.Equal(2, Preferences.GetValue("DebugLevel"));
			Assert.Equal("care", Preferences.GetDfASection().CarePack.appID);
			Assert.Null(Preferences.GetValue("NotInTheManifest"));
		}

		[Fact]
		public void OneTrailingBackslashIsStrippedFromTheRoot()
		{
			string root = TestApp.Write("", "DebugStdOut", 1, null);

			// Only one backslash is dropped, so root plus \ gives back root, and folders such as
			// products are built from the stripped root.
			new Preferences(root + @"\");

			Assert.Equal(root, Preferences.GetValue("RootDirectory"));
			Assert.Equal(root + @"\products", Preferences.GetValue("ProductsDirectory"));
		}

		[Fact]
		public void ConstructorArgumentsOverrideTheManifest()
		{
			string root = TestApp.Write("<Value name=\"EnumerateFromFile\" dataType=\"boolean\">false</Value>", "DebugStdOut", 1, null);

			// The boolean and the three strings set EnumerateFromFile, ChannelName, ChannelURI and
			// ObjectURI, winning over the manifest's false.
			new Preferences(root, true, "channel", "tcp://localhost:1", "object");

			Assert.Equal(true, Preferences.GetValue("EnumerateFromFile"));
			Assert.Equal("channel", Preferences.GetValue("ChannelName"));
			Assert.Equal("tcp://localhost:1", Preferences.GetValue("ChannelURI"));
			Assert.Equal("object", Preferences.GetValue("ObjectURI"));
		}

		[Fact]
		public void DebugOverridesReopenTheDebugOutput()
		{
			string root = TestApp.Write("", "OFF", 3, null);

			string written = TestApp.Capture(delegate
			{
				// The manifest says OFF; passing methods and objects turns debug output on for the
				// write that follows.
				new Preferences(root, new[] { "DebugStdOut" }, new[] { "Com.HP.App.HPTools.HPDebug.DebugStdOut" });
				DebugOutput.WriteLine("from the override", 1);
			});

			Assert.True(DebugOutput.IsDebugEnabled());
			Assert.Contains("from the override", written);
		}

		[Fact]
		public void AMissingManifestThrowsFileNotFound()
		{
			string root = Path.Combine(Path.GetTempPath(), "hptools-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "defaults"));

			Assert.Throws<FileNotFoundException>(() => new Preferences(root));
		}

		[Fact]
		public void AValueThatDoesNotParseThrowsFormatException()
		{
			string root = TestApp.Write("<Value name=\"Count\" dataType=\"integer\">many</Value>", "DebugStdOut", 1, null);

			Assert.Throws<FormatException>(() => new Preferences(root));
		}

		[Fact]
		public void GetValueBeforeAnyElementThrows()
		{
			// Clearing the private static table by reflection puts Preferences back to having
			// loaded nothing.
			FieldInfo prefs = typeof(Preferences).GetField("m_prefs", BindingFlags.NonPublic | BindingFlags.Static);
			prefs.SetValue(null, null);

			Assert.Throws<NullReferenceException>(() => Preferences.GetValue("AppName"));
			Assert.Throws<NullReferenceException>(() => Preferences.PreferencesTable);
		}
	}
}
