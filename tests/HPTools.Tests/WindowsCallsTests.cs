/*
 * Checks the OS helpers: process bitness, the name of the world SID, and the mapping from a
 * Windows version string to OSUtils.OSVER. It also checks that a failed browser launch is reported
 * through the debug output. Each version case sets KERNEL32_VERSION and clears it afterwards, so
 * later tests see none.
 */
using System;
using Xunit;

namespace Com.HP.App.HPTools.Tests
{
	/// <summary>
	/// kernel32 and advapi32 are the stand-ins in stubs/; NativeUtils is the library's own.
	/// </summary>
	public class WindowsCallsTests
	{
		[Fact]
		public void ThisProcessIsX64()
		{
			Assert.True(OSUtils.IsCurrentProcessx64);
		}

		[Fact]
		public void TheWorldSidIsNamedEveryone()
		{
			Assert.Equal("Everyone", SIDProcessor.NameOfWorldSid);
		}

		[Theory]
		[InlineData("5.0", OSUtils.OSVER.WIN2K)]
		[InlineData("5.1", OSUtils.OSVER.WINXP)]
		[InlineData("5.2", OSUtils.OSVER.WINX64)]
		[InlineData("6.0", OSUtils.OSVER.WINVISTA64)]
		[InlineData("10.0", OSUtils.OSVER.UNSUPPORTED)]
		public void GetOSVersionNamesTheWindowsVersion(string version, OSUtils.OSVER expected)
		{
			Environment.SetEnvironmentVariable("KERNEL32_VERSION", version);
			try
			{
				Assert.Equal(expected, OSUtils.GetOSVersion());
			}
			finally
			{
				Environment.SetEnvironmentVariable("KERNEL32_VERSION", null);
			}
		}

		[Fact]
		public void ABrowserThatCannotLaunchIsWrittenToDebugOutput()
		{
			TestApp.Load();

			string written = TestApp.Capture(delegate { OSUtils.LaunchDefaultBrowser("http://localhost/help"); });

			Assert.Contains("Error trying to launch browser from help URL - ", written);
		}
	}
}
