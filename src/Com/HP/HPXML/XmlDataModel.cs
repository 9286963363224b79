using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Com.HP.HPXML
{
	/// <summary>
	/// Base for types that round-trip one object graph through XmlSerializer. XmlTreeObject holds
	/// that graph between the deserialize and serialize steps.
	/// </summary>
	abstract public class XmlDataModel
	{
		#region Abstracts

		/// <summary>
		/// Implements the Format Xml Data for a specific class instance, e.g. GraphingData.
		/// </summary>
		/// <returns>Returns the Serialization of an Xml Data Model     </returns>
		abstract public string ExtractXmlData();
		#endregion Abstracts

		#region functions

		/// <summary>
		/// Deserializes the Xml data into the Xml Tree Object.
		/// </summary>
		protected void DeserializeXmlIntoObject(byte[] treeData, Type type)
		{
			//Ensure needed parameters
			if(treeData == null)
			{
				throw new System.InvalidOperationException("treeData parameter cannot be null");
			}
			if(type == null)
			{
				throw new System.InvalidOperationException("type parameter cannot be null");
			}
			// Any failure, such as malformed XML or a type XmlSerializer cannot handle, is
			// rethrown as a SerializationException. Its message joins the outer message and every
			// inner message, one per line.
			try
			{
				// Get the stream surrounding the tree
				using(Stream ms = new MemoryStream(treeData))
				{ 
					// Create a serialization object to xmlize the tree
					XmlSerializer xs = (new XmlSerializer(type));

					// XmlTreeObject is replaced only on success. After a failure it keeps its
					// previous value.
					XmlTreeObject = xs.Deserialize(ms);
				}
			}
			catch(Exception caughtE)
			{
				StringBuilder strB = new StringBuilder();
				strB.Append(caughtE.Message);
				while(caughtE.InnerException != null)
				{
					strB.Append("\r\n" + caughtE.InnerException.Message);
					caughtE = GetInnerException(caughtE);
					if(caughtE == null) break;
				}
				throw new SerializationException("Error while deserializing object: " + strB);
			}
		}

		/// <summary>
		/// Xml-izes the Xml Tree Object and returns it as a string.
		/// </summary>
		protected string SerializeObjectIntoXml()
		{
			// With no tree object there is nothing to write, so callers get null rather than an
			// empty document.
			if(XmlTreeObject != null)
			{
				string retVal = null;
				try
				{
					using(MemoryStream ms = new MemoryStream())
					{ 
						// Create a serialization object to xmlize the tree
						XmlSerializer xs = new XmlSerializer(XmlTreeObject.GetType());

						xs.Serialize(ms, XmlTreeObject);
						ms.Position = 0;
						int length = (int)ms.Length;
						byte[] xmlTreeByteArray = new byte[length];
						int bytesRead = ms.Read(xmlTreeByteArray, 0 , length); 
						// Stream.Read may return fewer bytes than asked for, so keep reading until
						// the buffer holds the whole output.
						while(bytesRead < length)
						{
							bytesRead += ms.Read(xmlTreeByteArray,bytesRead,length - bytesRead);
						}

						// Decodes the bytes the serializer just wrote as UTF-8.
						retVal = System.Text.Encoding.UTF8.GetString(xmlTreeByteArray);
					}
				}
				catch(Exception e)
				{
					StringBuilder strB = new StringBuilder();
					strB.Append(e.Message);
					while(e.InnerException != null)
					{
						strB.Append("\r\n" + e.InnerException.Message);
						e = GetInnerException(e);
						if(e == null) break;
					}
					throw new SerializationException("Error while serializing object: " + strB);
				}
				return retVal;
			}
			return null;			
		}
		#endregion //functions

		#region Properties

		/// <summary>
		/// Gets or Sets the Xml Tree Object
		/// </summary>
		protected object XmlTreeObject{get; set;}

		#endregion //Properties

		#region Private Functions

		/// <summary>
		/// Gets the InnerException from a given exception
		/// </summary>
		/// <param name="e">The exception whose InnerException is returned to the caller.</param>
		/// <returns>Returns the InnerException of the given exception.</returns>
		private Exception GetInnerException(Exception e) 
		{
			return e.InnerException; 
		}
		#endregion //Private Functions
	}
}
