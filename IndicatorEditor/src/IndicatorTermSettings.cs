/*
 * Loads and saves a list of per-term settings as XML through XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IndicatorEditor
{
	[XmlRoot("IndicatorTermSettings")]
	public class IndicatorTermSettings
	{
		/// <summary>
		/// Each "setting" child element of the root becomes one entry in this list.
		/// </summary>
		[XmlElement("setting")]
		public List<IndicatorTermSetting> Settings;

		public IndicatorTermSettings()
		{
			Settings = new List<IndicatorTermSetting>();
		}

		/// <summary>
		/// Returns null on any failure, such as a missing file or malformed XML.
		/// </summary>
		public static IndicatorTermSettings FromFile(string path)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(IndicatorTermSettings));
				System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open);
				IndicatorTermSettings settings = (IndicatorTermSettings)serializer.Deserialize(fs);
				fs.Close();

				return settings;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// FileMode.Create overwrites an existing file. Any exception during the write makes this
		/// return false.
		/// </summary>
		public bool SaveAs(string path)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(IndicatorTermSettings));
				System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create);
				serializer.Serialize(fs, this);
				fs.Close();

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class IndicatorTermSetting
	{
		/// <summary>
		/// Each field maps to an XML attribute of a setting element.
		/// </summary>
		[XmlAttribute("term")]
		public string Term;
		[XmlAttribute("validator")]
		public string Validator;
		[XmlAttribute("editor")]
		public string Editor;
		[XmlAttribute("defaultcondition")]
		public string DefaultCondition;
	}
}
