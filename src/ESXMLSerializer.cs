/*
 * Writes objects as XML strings into ES2 storage, under paths from LocalSaveConfig, and reads them
 * back; it can also parse XML from a given string. Errors are logged rather than thrown. Every
 * read returns default(T) on a missing file, a parse failure or a null result.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Xml;
using System.IO;


public class ESXMLSerializer
{
	public static void Serialize<T>(string fileName, T instance)
	{
		Debug.Log("## Save XML "+LocalSaveConfig.GetSavePath(fileName));
		try {
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			// Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding the
			// xsi and xsd declarations to the root element.
			ns.Add(string.Empty,string.Empty);
			
			
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			
			using (StringWriter textWriter = new StringWriter())
			{
				serializer.Serialize(textWriter, instance,ns);
				ES2.Save(textWriter.ToString(),LocalSaveConfig.GetSavePath(fileName), LocalSaveConfig.ES2Config);
			}
		} catch(Exception e)
		{
			Debug.LogError(e);
		}
	}
	
	/// <summary>
	/// With DTDs prohibited and no resolver, a document containing a DOCTYPE throws; the callers
	/// catch this and return default(T).
	/// </summary>
	private static XmlReaderSettings CreateSafeReaderSettings()
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		return settings;
	}
	
	public static T Deserialize<T>(string fileName)
	{
		Debug.Log("## Load XML "+LocalSaveConfig.GetSavePath(fileName));
		// Checked before loading, so a missing save logs a warning instead of raising an
		// exception.
		if (!ES2.Exists(LocalSaveConfig.GetSavePath(fileName), LocalSaveConfig.ES2Config)) {
			Debug.LogWarning("Deserialize - Do not have the file: "+LocalSaveConfig.GetSavePath(fileName));
			return default(T);
		}
		try {
			var xmlString = ES2.Load<string>(LocalSaveConfig.GetSavePath(fileName), LocalSaveConfig.ES2Config);
			
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using(TextReader textReader = new StringReader(xmlString))
			using(XmlReader xmlReader = XmlReader.Create(textReader, CreateSafeReaderSettings()))
			{
				T instance = (T)serializer.Deserialize(xmlReader);
				
				if(instance != null)
				{
					return instance;
				}
				
				Debug.LogError("Cannot Deserialize");
				return default(T);
			}
			
		} catch(Exception e)
		{
			Debug.LogError(e);
			return default(T);
		}
	}
	
	public static T DeserializeText<T>(string data)
	{
		try {
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using(TextReader textReader = new StringReader(data))
			using(XmlReader xmlReader = XmlReader.Create(textReader, CreateSafeReaderSettings()))
			{
				T instance = (T)serializer.Deserialize(xmlReader);
				
				if(instance != null)
				{
					return instance;
				}
				
				Debug.LogError("Cannot Deserialize");
				return default(T);
			}
			
		} catch(Exception e)
		{
			Debug.LogError(e);
			return default(T);
		}
	}
}
