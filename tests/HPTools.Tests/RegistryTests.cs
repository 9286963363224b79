/*
 * Runs the same write and read-back checks against both IRegistry implementations. RegistryImpl
 * works on the platform registry under a fresh current-user path that is deleted afterwards, and
 * RegistryMock works in memory. The shared helper covers every value kind, overwriting, missing
 * names and the wrong hive. Each test then checks sub-key listing and what its implementation
 * gives for missing or mismatched values.
 */
using System;
using System.Collections.Generic;
using Com.HP.App.HPTools.LogTools;
using Com.HP.App.HPTools.Registry;
using Xunit;

namespace Com.HP.App.HPTools.Tests
{
	public class RegistryTests
	{
		private static void WritesAndReadsBackEachKind(IRegistry registry, string path)
		{
			// 4000000000 is above int.MaxValue but within a DWORD's unsigned range, so reading it
			// back unchanged shows the full range is kept.
			registry.SetDwordValue(RegistryHive.CurrentUser, path, "dword", 4000000000);
			registry.SetStringValue(RegistryHive.CurrentUser, path, "string", "text");
			registry.SetMultiStringValue(RegistryHive.CurrentUser, path, "multi", new List<string> { "a", "b" });
			registry.SetBinaryValue(RegistryHive.CurrentUser, path, "binary", new byte[] { 1, 2 });
			registry.SetStringValue(RegistryHive.CurrentUser, path, "string", "overwritten");

			Assert.Equal(4000000000, registry.ReadDwordValue(RegistryHive.CurrentUser, path, "dword"));
			Assert.Equal("overwritten", registry.ReadStringValue(RegistryHive.CurrentUser, path, "string"));
			Assert.Equal(new List<string> { "a", "b" }, registry.ReadMultiStringValue(RegistryHive.CurrentUser, path, "multi"));
			Assert.Equal(new byte[] { 1, 2 }, registry.ReadBinaryValue(RegistryHive.CurrentUser, path, "binary"));
			Assert.True(registry.DoesRegistryKeyExist(RegistryHive.CurrentUser, path, "string"));
			Assert.False(registry.DoesRegistryKeyExist(RegistryHive.CurrentUser, path, "missing"));
			// The same path under LocalMachine was never written, so existence is checked per
			// hive.
			Assert.False(registry.DoesRegistryKeyExist(RegistryHive.LocalMachine, path, "string"));
			Assert.Null(registry.ReadStringValue(RegistryHive.CurrentUser, path, "missing"));
		}

		private static string NewPath()
		{
			// A GUID-named key keeps runs apart from each other.
			return @"Software\HPToolsTests\" + Guid.NewGuid().ToString("N");
		}

		[Fact]
		public void RegistryImplWritesAndReadsBackOnMonosRegistry()
		{
			RegistryImpl registry = new RegistryImpl(new HPLogger(false));
			string path = NewPath();

			try
			{
				WritesAndReadsBackEachKind(registry, path);
				registry.SetStringValue(RegistryHive.CurrentUser, path + @"\Child\Deeper", "name", "value");
				registry.SetStringValue(RegistryHive.CurrentUser, path + @"\Other", "name", "value");

				// Only direct children are listed. The names are lowercased and sorted before
				// comparing, so the check holds whatever casing and order come back.
				List<string> names = registry.GetSubKeyNames(RegistryHive.CurrentUser, path).ConvertAll(s => s.ToLowerInvariant());
				names.Sort();
				Assert.Equal(new[] { "child", "other" }, names);
				// For a missing key or multi-string RegistryImpl gives null, but a missing DWORD
				// throws RegKeyNotFoundException.
				Assert.Null(registry.GetSubKeyNames(RegistryHive.CurrentUser, path + @"\Missing"));
				Assert.Null(registry.ReadMultiStringValue(RegistryHive.CurrentUser, path, "missing"));
				Assert.Throws<RegKeyNotFoundException>(() => registry.ReadDwordValue(RegistryHive.CurrentUser, path, "missing"));
			}
			finally
			{
				Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(path);
			}
		}

		[Fact]
		public void RegistryMockWritesAndReadsBackInMemory()
		{
			RegistryMock registry = new RegistryMock();
			string path = NewPath();

			WritesAndReadsBackEachKind(registry, path);
			registry.SetStringValue(RegistryHive.CurrentUser, path + @"\Child\Deeper", "name", "value");
			registry.SetStringValue(RegistryHive.CurrentUser, path + @"\Child\Deep", "name", "value");
			registry.SetStringValue(RegistryHive.CurrentUser, path + @"\Other", "name", "value");
			registry.SetStringValue(RegistryHive.CurrentUser, path + "Sibling", "name", "value");

			// The mock lists each direct child once, here Child and Other. It leaves out the path
			// plus Sibling, whose name only starts with the path.
			Assert.Equal(new[] { "Child", "Other" }, registry.GetSubKeyNames(RegistryHive.CurrentUser, path).ToArray());
			Assert.Empty(registry.GetSubKeyNames(RegistryHive.LocalMachine, path));
			// Reading a value as the wrong kind gives the mock's default for that kind: 0 for a
			// DWORD, null for binary.
			Assert.Equal(0u, registry.ReadDwordValue(RegistryHive.CurrentUser, path, "string"));
			Assert.Null(registry.ReadBinaryValue(RegistryHive.CurrentUser, path, "dword"));
		}
	}
}
