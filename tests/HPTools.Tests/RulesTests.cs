/*
 * Checks two helpers. ContainsCaseInsensitive ignores case and gives false whenever either side is
 * null, and UniqueStringCollection keeps one copy of each string and compares as a set.
 */
using Xunit;

namespace Com.HP.App.HPTools.Tests
{
	public class RulesTests
	{
		[Fact]
		public void ContainsCaseInsensitiveRefusesNullAndIgnoresCase()
		{
			Assert.True("Hello World".ContainsCaseInsensitive("WORLD"));
			Assert.False("Hello World".ContainsCaseInsensitive("planet"));
			Assert.False(((string)null).ContainsCaseInsensitive("a"));
			Assert.False("a".ContainsCaseInsensitive(null));
		}

		[Fact]
		public void UniqueStringCollectionKeepsOneOfEachAndComparesWithoutOrder()
		{
			UniqueStringCollection first = new UniqueStringCollection();
			first.Add("a");
			first.Add("b");
			UniqueStringCollection second = new UniqueStringCollection();
			second.Add("b");
			second.Add("a");

			// Re-adding a returns 0 and leaves the count at 2.
			Assert.Equal(0, first.Add("a"));
			Assert.Equal(2, first.Count);
			Assert.True(first.IsEqual(second));
			second.Add("c");
			Assert.False(first.IsEqual(second));
			first.Add("d");
			// Equal sizes are not enough: a, b, d and b, a, c differ.
			Assert.False(first.IsEqual(second));
		}
	}
}
