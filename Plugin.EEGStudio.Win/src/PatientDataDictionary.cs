/*
 * Keeps a list of PatInfoField entries plus an examination code, serialized by XmlSerializer as
 * Field child elements and an ExamCode attribute. SetValue inserts or updates entries by numeric
 * code after stripping control characters from the value; GetValue and GetName look entries up by
 * their PatInfoIDs member. Create builds a dictionary from PatData, and Read, Write, ToXmlString
 * and ToXElement move it to and from XML. SetDefaults fills empty names afterwards.
 * PatientInformation holds the same content under a PatientInfo root, which Create(XElement)
 * reads.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics;
using Nostrum.XDynamicModule;
using System.Text;

namespace Plugin.EEGStudio.Win
{

	/// <summary>
	/// Patient information class wrappes key-value dictionary of patient, examination and doctor information
	/// applied by PatInfoField.PatInfoIDs
	/// </summary>
	[Serializable]
	public class 	PatientDataDictionary
	{
		/// <summary>
		/// The list can hold several fields with the same code when SetValue is called with
		/// AlwaysAdd.
		/// </summary>
		[XmlElement (ElementName= "Field")]
		public List<PatInfoField> PatInfoFields = new List<PatInfoField>();
		
		[XmlAttribute("ExamCode")]
		public UInt32 ExaminationCode = 0;
		
		public PatientDataDictionary ()
		{
		}

		/// <summary>
		/// UseDefaultName replaces any Name passed in, even a non-empty one.
		/// </summary>
		public virtual void 		SetValue (PatInfoField.PatInfoIDs ID, String Value, String Name = null, Boolean AlwaysAdd = false, Boolean UseDefaultName = false)
		{
			Name = UseDefaultName ? PatInfoField.GetNameFromID((UInt32)ID) : Name;
			SetValue((UInt32)ID, Value, Name, AlwaysAdd);
		}

		/// <summary>
		/// Updates the first field with the same IDCode and replaces its Name too, even with null.
		/// A new field is appended only when no match exists or AlwaysAdd is true.
		/// </summary>
		public virtual void 		SetValue (UInt32 IDCode, String Value, String Name = null, Boolean AlwaysAdd = false)
		{
			var validValue = GetValidXmlString(Value);

			if (!AlwaysAdd)
			{
				foreach (PatInfoField field in PatInfoFields)
				{
					if (field.IDCode == IDCode)
					{
						field.Value = validValue;
						field.Name	= Name;
						return;
					}
				}
			}

			PatInfoField val = new PatInfoField (IDCode, validValue, Name);
			PatInfoFields.Add (val);
		}

		/// <summary>
		/// Removes control characters, turning only newline and tab into spaces, then trims; e.g.
		/// "a\r\n\tb " becomes "a  b". Null and empty input are returned unchanged.
		/// </summary>
		private static String GetValidXmlString(String input)
		{
			if (String.IsNullOrEmpty(input))
				return input;

			StringBuilder sb = new StringBuilder();

			// See http://www.w3.org/TR/2004/REC-xml-20040204/#charsets
			foreach (var c in input.ToCharArray())
			{
				if (!Char.IsControl(c))
					sb.Append(c);
				else if ((c == '\n') || (c == '\t'))
					sb.Append(' ');
			}

			return sb.ToString().Trim();
		}

		/// <summary>
		/// Matches on ID, so every field stored under a code outside PatInfoIDs compares as
		/// Unknown, and a lookup of Unknown returns the first such field. Returns an empty string
		/// when nothing matches.
		/// </summary>
		public virtual String 		GetValue (PatInfoField.PatInfoIDs ID)
		{
			foreach (PatInfoField field in PatInfoFields)
			{
				if (field.ID == ID)
					return field.Value;
			}
			return "";
		}

		public virtual String 		GetName (PatInfoField.PatInfoIDs ID)
		{
			foreach (PatInfoField field in PatInfoFields)
			{
				if (field.ID == ID)
					return field.Name;
			}
			return "";
		}

		/// <summary>
		/// Reads table from XML file with specified fileName
		/// </summary>
		/// <param name="fileName">Name of XML file containing serialized PatDataDictionary header</param>
		/// <returns>New instance of PatDataDictionary</returns>
		public static PatientDataDictionary			Read (String fileName)
		{
			PatientDataDictionary patData = null;

			// FileShare.Read lets other readers keep the file open meanwhile; deserialization
			// errors propagate to the caller.
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				XmlSerializer serializer = new XmlSerializer (typeof (PatientDataDictionary));
				patData = (PatientDataDictionary)serializer.Deserialize (stream);
			}
			return patData;
		}

		/// <summary>
		/// Writes current data dictionary to XML file with specified fileName
		/// </summary>
		/// <param name="fileName">Name of XML file containing serialized PatDataDictionary header</param>
		public void	Write (String fileName)
		{
			// FileMode.Create truncates an existing file before writing.
			using (FileStream stream = new FileStream(fileName, FileMode.Create))
			{
				XmlSerializer serializer = new XmlSerializer (typeof (PatientDataDictionary));
				serializer.Serialize (stream, this);
			}
		}

		/// <summary>
		/// Uses a serializer for PatientInformation, so the element must be a PatientInfo root and
		/// the returned object is a PatientInformation.
		/// </summary>
		public static PatientDataDictionary Create(XElement element)
		{
			XmlSerializer xs = new XmlSerializer (typeof(PatientInformation));
			return (PatientDataDictionary)xs.Deserialize(element.CreateReader());
		}

		/// <summary>
		/// Parses the output of ToXmlString, so the root name follows the runtime type.
		/// </summary>
		public XElement ToXElement()
		{
			return XElement.Parse(ToXmlString());
		}

		/// <summary>
		/// The writer omits the XML declaration, and the empty namespace mapping suppresses the xsi
		/// and xsd declarations, leaving a bare element. GetType makes a PatientInformation
		/// instance serialize under its PatientInfo root.
		/// </summary>
		public string ToXmlString()
		{
			String xmlString = String.Empty;
			XmlSerializer s = new XmlSerializer(this.GetType());
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings() { OmitXmlDeclaration = true };
			using(var writer = XmlWriter.Create(sb, settings))
			{
				XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
				namespaces.Add("", "");
				s.Serialize(writer, this, namespaces);
			}
			xmlString = sb.ToString();
			return xmlString;
		}

		/// <summary>
		/// Only null or empty names are filled; names set explicitly are kept.
		/// </summary>
		public void	SetDefaults()
		{
			if (PatInfoFields != null)
			{
				PatInfoFields.ForEach(field => {
					   if(String.IsNullOrEmpty(field.Name))
                            field.SetDefaultName();
                });
			}
		}

		/// <summary>
		/// None of the SetValue calls here pass a name, so every field starts with a null Name
		/// until SetDefaults runs. ProcessId and FileLocation are always added; each group below is
		/// added only when its source object is non-null.
		/// </summary>
		public static PatientDataDictionary Create(PatData	patData, String	fileGARLARA)
		{
			PatientDataDictionary	dict = new PatientDataDictionary();
			
			dict.SetValue((UInt32)PatInfoField.PatInfoIDEx.ProcessId, Process.GetCurrentProcess().Id.ToString());
			dict.SetValue( PatInfoField.PatInfoIDs.FileLocation, fileGARLARA);
			
			if (patData.PatientData != null)
			{
				dict.SetValue( (UInt32)PatInfoField.PatInfoIDEx.PatientID, patData.PatientData.ID);
				dict.SetValue( PatInfoField.PatInfoIDs.Name, patData.PatientData.FullName);
				
				String date = "";
				// DOB is stored only when strictly between the DateTime extremes, so an unset
				// MinValue date is skipped; e.g. 7 March 1985 becomes "07.03.1985".
				if (patData.PatientData.DOB > DateTime.MinValue && patData.PatientData.DOB < DateTime.MaxValue)
				{
					date = string.Format("{0:dd.MM.yyyy}", patData.PatientData.DOB);
					dict.SetValue( PatInfoField.PatInfoIDs.DOB, date);
				}
				
				// DateFormat records the pattern used for DOB and ExamDate and is written even
				// when DOB is not.
				dict.SetValue( (UInt32)PatInfoField.PatInfoIDEx.DateFormat, "dd.MM.yyyy");									
				dict.SetValue( PatInfoField.PatInfoIDs.Gender, patData.PatientData.Gender);
				dict.SetValue( PatInfoField.PatInfoIDs.Address, patData.PatientData.Address);
				dict.SetValue( PatInfoField.PatInfoIDs.Phone, patData.PatientData.Phone);
				dict.SetValue( PatInfoField.PatInfoIDs.Passport, patData.PatientData.Document);
				dict.SetValue( PatInfoField.PatInfoIDs.Job, patData.PatientData.JobTitle);
				dict.SetValue( (UInt32)PatInfoField.PatInfoIDEx.AgeFormat, patData.PatientData.AgeFormat);
				dict.SetValue( (UInt32)PatInfoField.PatInfoIDEx.AgeFormatEx, patData.PatientData.AgeFormatEx);
			}
			
			if (patData.ExaminationData != null)
			{
				dict.SetValue( PatInfoField.PatInfoIDs.ExamName, patData.ExaminationData.MethodName);
				dict.SetValue( PatInfoField.PatInfoIDs.Comment, patData.ExaminationData.Comment);
				dict.SetValue( PatInfoField.PatInfoIDs.Weight, patData.ExaminationData.Weight);
				dict.SetValue( PatInfoField.PatInfoIDs.Height, patData.ExaminationData.Height);

				// Date and time are both taken from TimeStart; a start at 14:05:09 gives ExamTime
				// "14:05:09" in 24-hour form.
				String date = string.Format("{0:dd.MM.yyyy}", patData.ExaminationData.TimeStart);
				dict.SetValue( PatInfoField.PatInfoIDs.ExamDate, date);

				String time = string.Format("{0:HH:mm:ss}", patData.ExaminationData.TimeStart);
				dict.SetValue( PatInfoField.PatInfoIDs.ExamTime, time);
				
				dict.SetValue((UInt32)PatInfoField.PatInfoIDEx.DeviceID, patData.ExaminationData.DeviceId);
				dict.SetValue((UInt32)PatInfoField.PatInfoIDEx.ExaminationID, patData.ExaminationData.ExaminationId.ToString());
				dict.SetValue((UInt32)PatInfoField.PatInfoIDEx.ExaminationGUID, patData.ExaminationData.ID);
				dict.SetValue((UInt32)PatInfoField.PatInfoIDEx._ExaminationDescription, patData.ExaminationData.MethodDescription);
			}
			
			if (patData.AdditionalData != null)
			{
				dict.SetValue( PatInfoField.PatInfoIDs.Direction, patData.AdditionalData.SentBy);
				dict.SetValue( PatInfoField.PatInfoIDs.DeceaseHistory, patData.AdditionalData.DiseaseHistoryID);
				dict.SetValue( PatInfoField.PatInfoIDs.Diagnose, patData.AdditionalData.Diagnosis);
				dict.SetValue( PatInfoField.PatInfoIDs.Doctor, patData.AdditionalData.Doctor);
				dict.SetValue( (UInt32)PatInfoField.PatInfoIDEx.OrganizationName, patData.AdditionalData.Organization);
			}

			return dict;
		}
		
		/// <summary>
		/// Returns false instead of throwing when writing fails for any reason.
		/// </summary>
		public static bool		GenerateTestPatDataDictionaryFile(string FileName)
		{
			PatientDataDictionary patData = GenerateTestPatDataDictionary();
			
			try
			{
				using (FileStream stream = new FileStream(FileName, FileMode.Create))
				{
					XmlSerializer serializer = new XmlSerializer (typeof (PatientDataDictionary));
					serializer.Serialize (stream, patData);
				}
				
				return true;
			}
			catch
			{		}
			
			
			return false;
		}
		
		/// <summary>
		/// Mixes enum-keyed fields, an explicit name and raw codes: 10 maps to DeceaseHistory,
		/// while 423645 has no PatInfoIDs member and is stored as Unknown with a numeric Code.
		/// </summary>
		public static PatientDataDictionary		GenerateTestPatDataDictionary()
		{
			PatientDataDictionary	dict = new PatientDataDictionary();
			
			dict.SetValue(PatInfoField.PatInfoIDs.FileLocation, "d:\\qqqqqq.garlara");
			dict.SetValue(PatInfoField.PatInfoIDs.Diagnose, "Диагноз");
			dict.SetValue(PatInfoField.PatInfoIDs.Passport, "2344 AA423439", "CONDUIRO PERMISTION");
			dict.SetValue(423645, "О сколько нам открытий чудных");
			dict.SetValue(10, "Мой дядя самых честных правил", "Пушкин");

			return dict;
		}
	}

	/// <summary>
	/// XmlRoot renames the serialized root to PatientInfo, the same element name that GarlaraHelper
	/// reads from the header.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "PatientInfo")]
	public class PatientInformation : PatientDataDictionary
	{
		/// <summary>
		/// Does the same as PatientDataDictionary.Create(XElement) but returns the subclass type
		/// directly.
		/// </summary>
		public static PatientInformation Create(XElement element)
		{
			XmlSerializer xs = new XmlSerializer (typeof(PatientInformation));
			return (PatientInformation)xs.Deserialize(element.CreateReader());
		}
	}
}
