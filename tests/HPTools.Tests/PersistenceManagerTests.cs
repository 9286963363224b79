/*
 * Checks PersistenceManager's store after each test loads its own application through TestApp.
 * Each persisted wrapper type comes back with its value, and keys can be scoped by device port. A
 * store holding a type it does not store is not loaded, and a set that cannot open the store keeps
 * the previous contents. A persisted object with Version 2.0 is refused on read. Refused reads
 * return null and write an error line to the debug output, captured from the console.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

namespace Com.HP.App.HPTools.Tests
{
	public class PersistenceManagerTests
	{
		[Fact]
		public void PersistedObjectsComeBackPerApplication()
		{
			TestApp.Load();
			PersistedHashtable table = new PersistedHashtable();
			table["inner"] = "value";
			PersistedArrayList list = new PersistedArrayList();
			list.Add("one");
			list.Add(2);
			PersistedCultureInfo culture = new PersistedCultureInfo();
			culture.CurrentCulture = new CultureInfo("fr-FR");
			UniqueStringCollection strings = new UniqueStringCollection();
			strings.Add("a");
			strings.Add("b");

			PersistenceManager.SetObject("string", new PersistedString("text"));
			PersistenceManager.SetObject("boolean", new PersistedBoolean(true));
			PersistenceManager.SetObject("table", table);
			PersistenceManager.SetObject("list", list);
			PersistenceManager.SetObject("culture", culture);
			PersistenceManager.SetObject("strings", strings);
			// The indexer takes a plain value without a persisted wrapper; the integer 5 reads
			// back as 5.
			new PersistenceManager()["plain"] = 5;

			Assert.Equal("text", ((PersistedString)PersistenceManager.GetObject("string")).StringValue);
			Assert.True(((PersistedBoolean)PersistenceManager.GetObject("boolean")).BooleanValue);
			Assert.Equal("value", ((PersistedHashtable)PersistenceManager.GetObject("table"))["inner"]);
			Assert.Equal(new object[] { "one", 2 }, ((PersistedArrayList)PersistenceManager.GetObject("list")).ToArray());
			Assert.Equal("fr-FR", ((PersistedCultureInfo)PersistenceManager.GetObject("culture")).CurrentCulture.Name);
			Assert.True(strings.IsEqual((UniqueStringCollection)PersistenceManager.GetObject("strings")));
			Assert.Equal(5, new PersistenceManager()["plain"]);
			// A key that was never set reads as null rather than throwing.
			Assert.Null(PersistenceManager.GetObject("missing"));
		}

		[Fact]
		public void EachDevicePortHasItsOwnStore()
		{
			TestApp.Load();
			PersistenceManager manager = new PersistenceManager();

			PersistenceManager.SetObject("USB001", "name", new PersistedString("first"));
			PersistenceManager.SetObject("USB002", "name", new PersistedString("second"));
			manager["USB001", "count"] = 1;

			Assert.Equal("first", ((PersistedString)PersistenceManager.GetObject("USB001", "name")).StringValue);
			Assert.Equal("second", ((PersistedString)PersistenceManager.GetObject("USB002", "name")).StringValue);
			Assert.Equal(1, manager["USB001", "count"]);
			Assert.Null(manager["USB002", "count"]);
			// Port-scoped keys are kept apart from unscoped ones, so name, set only under ports,
			// is null here.
			Assert.Null(PersistenceManager.GetObject("name"));
		}

		[Fact]
		public void AStoreHoldingATypeItDoesNotStoreIsNotLoaded()
		{
			TestApp.Load();
			PersistenceManager manager = new PersistenceManager();
			// The same store another local user could leave in place of the file.
			manager["link"] = new Uri("http://localhost/");

			// Writing the Uri goes through, but reading it back fails the type check, giving null
			// and a message that names the type.
			object read = null;
			string written = TestApp.Capture(delegate { read = manager["link"]; });

			Assert.Null(read);
			Assert.Contains("Persistance Deserialization Error: Type System.Uri is not stored by PersistenceManager.", written);
		}

		[Fact]
		public void ASetWhileTheStoreCannotBeOpenedLeavesItAsItIs()
		{
			TestApp.Load();
			PersistenceManager.SetObject("kept", new PersistedString("first"));
			string appName = (string)Preferences.GetValue("AppName");
			string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
				"Velvito-Calmelix", appName, "Settings", appName + "_Storage.bin");

			// Another writer holds the store while it is read, and lets it go before it is written.
			using (FileStream writer = new FileStream(store, FileMode.Open, FileAccess.Write, FileShare.None))
			{
				// The second delegate sees each console line. Closing the stream on the first
				// error line is what frees the store, and the assertion below shows the failed set
				// left the kept value in place.
				TestApp.Capture(delegate { PersistenceManager.SetObject("added", new PersistedString("second")); },
					delegate(string line) { if (line.StartsWith("Persistance Error")) writer.Close(); });
			}

			Assert.Equal("first", ((PersistedString)PersistenceManager.GetObject("kept")).StringValue);
		}

		[Fact]
		public void AStoredVersionOtherThanOnePointZeroIsRefused()
		{
			TestApp.Load();
			PersistedString future = new PersistedString("text");
			// Only the version differs from an ordinary string: the set succeeds and the get
			// refuses it.
			future.Version = new Version(2, 0);
			PersistenceManager.SetObject("future", future);

			IObjectPersistence read = null;
			string written = TestApp.Capture(delegate { read = PersistenceManager.GetObject("future"); });

			Assert.Null(read);
			Assert.Contains("Persistance", written);
		}
	}
}
