using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRASATEC.Application.Globalization
{
	/// <summary>
	/// A class to manage an XML language file.
	/// </summary>
	public class GlobalizationManager : IGlobalizationManager
	{
		/// <summary>
		/// Contains the name of the Application described in the XML Language file.
		/// </summary>
		public string Application
		{
			get
			{
				return oResource.strApplication;
			}
		}

		/// <summary>
		/// Contains the language name described in the XML Language file.
		/// </summary>
		public string Language
		{
			get
			{
				return oResource.strLanguage;
			}
		}

		/// <summary>
		/// Single object handling all the language resources. 
		/// </summary>
		private GlobalizationResources oResource = new GlobalizationResources();

		/// <summary>
		/// Constructor for GlobalizationManager.
		/// </summary>
		public GlobalizationManager()
		{
		}

		/// <summary>
		/// Gets the value from a language file tied to the form and eleemnt designated by the values
		/// of strTag and strElement, respectively.
		/// </summary>
		/// <param name="strTag">Contains the name of the Winform.</param>
		/// <param name="strElement">Contains the Name property of the element as designated through the property browser.</param>
		/// <returns>A string containing the text stored in the XML Language file.</returns>
		public string GetTagText(string strTag, string strElement)
		{
			return GetTagText(string.Format("{0}_{1}", strTag, strElement));
		}

		/// <summary>
		/// Gets the value from a language file tied to the key designated by strTag.
		/// </summary>
		/// <param name="strTag">Contains the key text used to retrieve the needed value from the XML Language file.</param>
		/// <returns>A string containing the value compared against the key provided.</returns>
		public string GetTagText(string strTag)
		{
			return oResource.hashTags[strTag] as string;
		}

		/// <summary>
		/// Loads the language XML file designated by strFile into a GlobalizationManager object.
		/// Main method used to load a language resource file.
		/// </summary>
		/// <param name="strFile">A valid path to an XML language file.</param>
		/// <returns>A GlobalizationManager holding the contents of the language file.</returns>
		public static GlobalizationManager LoadGlobalizationFile(string strFile)
		{
			GlobalizationManager newManager;

			if (File.Exists(strFile))
			{
				newManager = new GlobalizationManager();
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;

				xmlDocument.Load(strFile);

				XmlSerializer serializer = new XmlSerializer(typeof(GlobalizationResources), "GlobalizationResources");
				using (XmlTextReader textReader = new XmlTextReader(strFile))
				{
					textReader.XmlResolver = null;
					newManager.oResource = serializer.Deserialize(textReader) as GlobalizationResources;
				}

				return newManager;
			}
			else
			{
				throw new System.IO.FileNotFoundException("The language file could not be found.", strFile);
			}
		}

		/// <summary>
		/// Object designed to help the XMLSerializer convert the XML file to an XML object
		/// </summary>
		public class GlobalizationResources : IXmlSerializable
		{
			/// <summary>
			/// Contains the name of the XML Language Application
			/// </summary>
			public string strApplication = string.Empty;

			/// <summary>
			/// Contains the name of the XML Language
			/// </summary>
			public string strLanguage = string.Empty;

			/// <summary>
			/// Contains the Tag keys and their value for a given language type
			/// </summary>
			public Hashtable hashTags = new Hashtable();

			/// <summary>
			/// Core method for the XML Serializer. No schema is provided.
			/// </summary>
			/// <returns>null</returns>
			public XmlSchema GetSchema()
			{
				return null;
			}

			/// <summary>
			/// Core method for the XML serializer. Distills the data in an XmlReader and stores it
			/// accordingly
			/// </summary>
			/// <param name="reader">The reader positioned on the language data.</param>
			public void ReadXml(XmlReader reader)
			{
				hashTags.Clear();

				reader.Read();

				strApplication = reader.ReadElementString("application");
				strLanguage = reader.ReadElementString("language");

				reader.ReadStartElement("tags");

				while (reader.NodeType != XmlNodeType.EndElement)
				{
					reader.ReadStartElement("tag");
					string strKey = reader.ReadElementString("tagname");
					string strValue = reader.ReadElementString("tagtext");
					reader.ReadEndElement();

					reader.MoveToContent();
					hashTags.Add(strKey, strValue);
				}

				reader.ReadEndElement();
			}

			/// <summary>
			/// Core method of the XML serializer. Write an XML document to an XmlWriter.
			/// </summary>
			/// <param name="writer">The writer receiving the language data.</param>
			public void WriteXml(XmlWriter writer)
			{
				writer.WriteElementString("application", strApplication);
				writer.WriteElementString("language", strLanguage);

				writer.WriteStartElement("tags");

				foreach (object oKey in hashTags.Keys)
				{
					object oValue = hashTags[oKey];

					writer.WriteStartElement("tag");
					writer.WriteElementString("tagname", oKey.ToString());
					writer.WriteElementString("tagtext", oValue.ToString());
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}
		}
	}
}
