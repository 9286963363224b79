/*
 * Checks that a Tree set on a TreeModel turns into XML and reads back through the XmlDataModel
 * base, and that Load refuses null data, a null type and malformed XML. TreeModel makes the base's
 * protected serialize and deserialize calls reachable from the tests.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Com.HP.HPXML;
using Xunit;

namespace Com.HP.App.HPTools.Tests
{
	public class Tree
	{
		public string Name;
		public Tree[] Children;
	}

	/// <summary>
	/// A caller's data model over a Tree.
	/// </summary>
	public class TreeModel : XmlDataModel
	{
		public Tree Root
		{
			// The cast expects whatever Load built to be a Tree; any other type throws
			// InvalidCastException here.
			get { return (Tree)XmlTreeObject; }
			set { XmlTreeObject = value; }
		}

		public override string ExtractXmlData()
		{
			return SerializeObjectIntoXml();
		}

		public void Load(byte[] data, Type type)
		{
			DeserializeXmlIntoObject(data, type);
		}
	}

	public class XmlDataModelTests
	{
		[Fact]
		public void ATreeIsSerializedToXmlAndReadBack()
		{
			TreeModel model = new TreeModel();
			model.Root = new Tree { Name = "root", Children = new[] { new Tree { Name = "leaf" } } };

			string xml = model.ExtractXmlData();
			TreeModel copy = new TreeModel();
			// Load takes bytes, so the XML string is encoded as UTF-8, and typeof(Tree) names the
			// type to build.
			copy.Load(Encoding.UTF8.GetBytes(xml), typeof(Tree));

			Assert.Contains("<Name>leaf</Name>", xml);
			Assert.Equal("root", copy.Root.Name);
			Assert.Equal("leaf", copy.Root.Children[0].Name);
			// A model with no root set gives null, not empty XML.
			Assert.Null(new TreeModel().ExtractXmlData());
		}

		[Fact]
		public void NullArgumentsAndBadXmlAreRefused()
		{
			TreeModel model = new TreeModel();

			Assert.Throws<InvalidOperationException>(() => model.Load(null, typeof(Tree)));
			Assert.Throws<InvalidOperationException>(() => model.Load(new byte[0], null));
			// An unclosed element is malformed XML; the test expects the failure as a
			// SerializationException with the shown message prefix.
			SerializationException bad = Assert.Throws<SerializationException>(() => model.Load(Encoding.UTF8.GetBytes("<Tree>"), typeof(Tree)));
			Assert.StartsWith("Error while deserializing object: ", bad.Message);
		}
	}
}
