/*
 * Checks the debug output against the manifest's debug settings. Messages reach the console or log
 * file only up to the configured level, and an OFF first method silences everything. The log file
 * moves into a store file once it passes its size limit, and DebugWin shows, collects and clears
 * text. Each test loads a fresh application through TestApp, so its log files are its own.
 */
using System;
using System.IO;
using Com.HP.App.HPTools.HPDebug;
using Xunit;

namespace Com.HP.App.HPTools.Tests
{
	public class DebugOutputTests
	{
		[Fact]
		public void WritesReachTheSinksUpToTheDebugLevel()
		{
			TestApp.Load(level: 2);

			string written = TestApp.Capture(delegate
			{
				DebugOutput.WriteLine("level two", 2);
				DebugOutput.WriteLine("level three", 3);
				DebugOutput.WriteLine("{0} and {1}", 1, "one", 2);
				DebugOutput.Write("partial ", 1);
				DebugOutput.Write("{0}", 1, "line");
				DebugOutput.WriteLine(1);
				DebugOutput.WriteByteArray(new byte[] { 65, 66 }, 1);
			});

			string nl = Environment.NewLine;
			// With level 2 the level-three line is dropped. The two Write calls and the bare
			// WriteLine(1) join into one line, and the byte array is written as characters, 65 and
			// 66 giving AB with no line end.
			Assert.Equal("level two" + nl + "one and 2" + nl + "partial line" + nl + "AB", written);
		}

		[Fact]
		public void NothingIsWrittenWhenTheFirstMethodIsOff()
		{
			TestApp.Load(debug: "OFF,DebugStdOut");

			string written = TestApp.Capture(delegate
			{
				DebugOutput.WriteLine("hidden", 1);
				DebugOutput.PrintStackTrace(new Exception(), 1);
			});

			Assert.False(DebugOutput.IsDebugEnabled());
			Assert.Equal(string.Empty, written);
		}

		[Fact]
		public void LogFileAppendsDatedLinesAndMovesToTheStoreAtMaxSize()
		{
			TestApp.Load(debug: "DebugLogFile");
			string appName = (string)Preferences.GetValue("AppName");
			string logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
				"Hewlett-Calmelix", appName, "Logs");
			string log = Path.Combine(logs, appName + "DebugLog.txt");
			string store = Path.Combine(logs, appName + "DebugLogStore.txt");

			DebugOutput.WriteLine("first", 1);
			DebugOutput.WriteLine("{0}", 1, "second");
			string[] lines = File.ReadAllLines(log);
			Assert.Equal(2, lines.Length);
			Assert.Matches(@"^\w{3}, \d{2} \w{3} \d{4} \d{2}:\d{2}:\d{2} GMT; first$", lines[0]);
			Assert.EndsWith("GMT; second", lines[1]);

			try
			{
				// With a one-byte limit the next write moves the log into the store, so the log is
				// gone and the store's third line is the new entry. The write after that replaces
				// the store, which then no longer holds third.
				DebugLogFile.MaxSize = 1;
				DebugOutput.WriteLine("third", 1);
				Assert.False(File.Exists(log));
				Assert.EndsWith("GMT; third", File.ReadAllLines(store)[2]);

				DebugOutput.WriteLine("fourth", 1);
				Assert.False(File.Exists(log));
				Assert.EndsWith("GMT; fourth", File.ReadAllText(store).Trim());
				Assert.DoesNotContain("third", File.ReadAllText(store));
			}
			finally
			{
				// MaxSize is static, so it is put back for the tests that follow.
				DebugLogFile.MaxSize = 1000000;
			}
		}

		[Fact]
		public void DebugWinShowsWritesAndClears()
		{
			DebugWin window = new DebugWin();
			try
			{
				window.SetTitle("Tests");
				window.ShowDisplay();
				window.WriteLine("first");
				window.Write("{0} ", 2);
				window.WriteLine("{0}", "third");

				Assert.True(window.Visible);
				Assert.Equal("Tests", window.Text);
				Assert.Equal("first\n2 third\n", window.GetText());

				window.Clear();
				Assert.Equal(string.Empty, window.GetText());
			}
			finally
			{
				window.CleanUp();
			}
		}
	}
}
