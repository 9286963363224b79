/*
 * Checks PrintJobMonitor's timer against the WMI delay values in the manifest. It polls each
 * second until stopped, skips a tick while the previous poll still runs, and makes no poll inside
 * the hours named by WMIDelayTimes. Each poll shows up as a failure line on the captured console.
 */
using System;
using System.Threading;
using Xunit;

namespace Com.HP.App.HPTools.Tests
{
	/// <summary>
	/// WMI is not on these machines: every poll fails, and the monitor writes so to DebugOutput.
	/// </summary>
	public class PrintJobMonitorTests
	{
		private const string Failing = "PrintJobMonitor:Print job enumeration is failing.";

		private static PrintJobMonitor Monitor(string delayTimes, int delayMinutes, int delayLength)
		{
			TestApp.Load(
				"<Value name=\"WMIDelayLength\" dataType=\"integer\">" + delayLength + "</Value>" +
				"<Value name=\"WMIDelayMinutes\" dataType=\"integer\">" + delayMinutes + "</Value>" +
				"<Value name=\"WMIDelayTimes\" dataType=\"string\">" + delayTimes + "</Value>");
			return new PrintJobMonitor();
		}

		[Fact]
		public void PollsEachSecondUntilStopped()
		{
			int hour = DateTime.Now.Hour;
			// The quiet hours are set two and three hours ahead, wrapped by % 24 so that at hour
			// 22 they become 0,1, so polling is not held back now.
			PrintJobMonitor monitor = Monitor((hour + 2) % 24 + "," + (hour + 3) % 24, 0, 60);

			string polled = TestApp.Capture(delegate
			{
				monitor.StartTracking();
				Thread.Sleep(2500);
				monitor.StopListening();
			});
			string afterStop = TestApp.Capture(delegate { Thread.Sleep(1500); });

			Assert.Contains("PrintJobMonitor: Starting to track printers...", polled);
			// 2.5 seconds should hold at least two polls, and splitting on the failure text gives
			// one more piece than there are matches, hence three.
			Assert.True(polled.Split(new[] { Failing }, StringSplitOptions.None).Length >= 3, polled);
			Assert.Contains("PrintJobMonitor: Stop the tracker thread...", polled);
			Assert.DoesNotContain(Failing, afterStop);
		}

		[Fact]
		public void APollThatComesWhileTheLastStillRunsIsSkipped()
		{
			int hour = DateTime.Now.Hour;
			PrintJobMonitor monitor = Monitor((hour + 2) % 24 + "," + (hour + 3) % 24, 0, 60);
			ManualResetEvent firstPollDone = new ManualResetEvent(false);

			// The first poll is held in its console line for over two timer periods.
			string polled = TestApp.Capture(delegate
			{
				monitor.StartTracking();
				Thread.Sleep(2300);
				firstPollDone.Set();
				monitor.StopListening();
				Thread.Sleep(300);
			}, delegate(string line) { if (line.Contains(Failing)) firstPollDone.WaitOne(); });

			Assert.Equal(2, polled.Split(new[] { Failing }, StringSplitOptions.None).Length);
		}

		[Fact]
		public void NoPollHappensInsideTheDailyQuietWindow()
		{
			int hour = DateTime.Now.Hour;
			// The window starts at the current hour, so the 1.5 seconds of tracking fall inside
			// it.
			PrintJobMonitor monitor = Monitor(hour + "," + (hour + 1) % 24, 0, 60);

			string polled = TestApp.Capture(delegate
			{
				monitor.StartTracking();
				Thread.Sleep(1500);
				monitor.StopListening();
			});

			Assert.Contains("Starting to track printers...", polled);
			Assert.DoesNotContain(Failing, polled);
		}
	}
}
