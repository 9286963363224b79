/*
 * Checks HPLogger against the shared log file in the temp folder. It covers the line layout for
 * info, warning, thread and error entries, and the masking of text when private data is set. It
 * also covers silence until logging is initiated, and removal of an oversized log on construction.
 * Logged compares line counts before and after an action, so each test sees only what it added.
 */
using System;
using System.IO;
using Com.HP.App.HPTools.LogTools;
using Xunit;

namespace Com.HP.App.HPTools.Tests
{
	public class HPLoggerTests
	{
		private static readonly string LogPath = Path.Combine(Path.GetTempPath(), "hpbcommonlibs.log");

		/// <summary>
		/// The lines the action adds to the shared log file.
		/// </summary>
		private static string[] Logged(Action action)
		{
			// The file may already hold lines from other loggers or earlier runs; only the lines
			// after this count are returned.
			int before = File.Exists(LogPath) ? File.ReadAllLines(LogPath).Length : 0;
			action();
			string[] lines = File.Exists(LogPath) ? File.ReadAllLines(LogPath) : new string[0];
			string[] added = new string[lines.Length - before];
			Array.Copy(lines, before, added, 0, added.Length);
			return added;
		}

		[Fact]
		public void WritesFormattedLinesToTheTempLog()
		{
			HPLogger logger = new HPLogger(true);

			string[] lines = Logged(delegate
			{
				logger.LogInfo("info body", LogMessageType.FunctionBody);
				logger.LogWarning("warning body", LogMessageType.FunctionBody);
				logger.LogThreadID("thread body", 12, LogMessageType.FunctionBody);
				logger.LogError("entering", LogMessageType.FunctionEnterOrExit);
			});

			// Four calls give six lines because an error logged as function enter or exit is
			// framed by two rows of asterisks. The first 11 characters are the hh:mm:ss.ff time
			// stamp, which is why rows 3 and 5 are compared from index 11.
			Assert.Equal(6, lines.Length);
			Assert.Matches(@"^\d{2}:\d{2}:\d{2}\.\d{2}        INFO    info body$", lines[0]);
			Assert.EndsWith("        WARNING    warning body", lines[1]);
			Assert.EndsWith("        INFO    ThreadID = 12, Log Message: thread body", lines[2]);
			Assert.EndsWith("    !ERROR!******************************************************************", lines[3]);
			Assert.EndsWith("    !ERROR!    entering", lines[4]);
			Assert.Equal(lines[3].Substring(11), lines[5].Substring(11));
		}

		[Fact]
		public void PrivateDataIsMaskedUnlessOverridden()
		{
			HPLogger logger = new HPLogger(true);
			logger.SetPrivateData = true;

			string[] lines = Logged(delegate
			{
				logger.LogError("secret", LogMessageType.FunctionBody);
				logger.LogThreadID("secret", 3, LogMessageType.FunctionBody);
				logger.OverrideSetPrivateData = true;
				logger.LogInfo("shown", LogMessageType.FunctionBody);
			});

			// With SetPrivateData on, the message text is replaced by a fixed notice, even inside
			// the thread line. OverrideSetPrivateData lets the text through again.
			Assert.EndsWith("!ERROR!    Logging information skipped due to private data.", lines[0]);
			Assert.EndsWith("ThreadID = 3, Log Message: Logging information skipped due to private data.", lines[1]);
			Assert.EndsWith("INFO    shown", lines[2]);
		}

		[Fact]
		public void NothingIsLoggedUntilInitiateLoggingWritesTheBanner()
		{
			HPLogger logger = null;

			string[] silent = Logged(delegate
			{
				logger = new HPLogger(false);
				logger.LogInfo("not written", LogMessageType.FunctionBody);
			});
			string[] started = Logged(delegate
			{
				logger.InitiateLogging = true;
				logger.LogInfo("written", LogMessageType.FunctionBody);
			});

			Assert.Empty(silent);
			Assert.Contains(started, line => line.Contains("Starting execution of ledm libraries..."));
			Assert.EndsWith("INFO    written", started[started.Length - 1]);
		}

		[Fact]
		public void ALogOverTwoMegabytesIsDeletedAtStart()
		{
			// One character over two megabytes: 2 * 1024 * 1024 + 1 = 2097153.
			File.WriteAllText(LogPath, new string('x', 2097153));

			new HPLogger(false);

			Assert.False(File.Exists(LogPath));
		}
	}
}
