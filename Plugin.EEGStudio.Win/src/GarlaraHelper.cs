/*
 * Reads the patient header from a GARLARA package and flattens it into one PatientInfo element of
 * Field children, each with ID, Name and Value attributes and sometimes a Hidden attribute.
 * ReadPatientInfo opens the package, loads the header XML part and checks it with ValidateHeader.
 * It then adds fields in three passes: patient fields, one field per session, and the segment file
 * names of the first session. Missing field names fall back to PatInfoField.GetNameFromID.
 * ProcessString is a standalone helper that turns a zero-terminated byte range into a string.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Packaging;
using System.Xml.Linq;
using System.Linq.Expressions;
using Nostrum.XDynamicModule;

namespace Plugin.EEGStudio.Win
{	
	/// <summary>
	/// This class contains constants and functions used to read/write 
	/// patient information header from/in Ralvidor Data File eXtended file (GARLARA)
	/// </summary>
	public static class GarlaraHelper
	{	 
		/// <summary>
		/// Root filename of garlara header fileName
		/// </summary>
		const string ROOT_FILE_NAME = "_header.xml";

		/// <summary>
		/// PATIENT_INFO and SESSIONS name the header's child elements that ReadPatientInfo reads;
		/// PATIENT_INFO also names the element it returns.
		/// </summary>
		const string PATIENT_INFO = "PatientInfo";
		const string GARLARA_ROOT = "GARLARARoot";
		const string SESSIONS = "Sessions";

		/// <summary>
		/// Unique Garlara signature wich should be stored in _header.xml file as root attribute "Signature"
		/// </summary>
		public const string Signature = "RalvidorDataFileExtended";

		/// <summary>
		/// The current version of the Ralvidor Data File Extended format
		/// Garlara header file should have "Version" attribute in a form "MMM.mm" where "MMM" is MajorVersion and "mm" is MinorVersion
		/// </summary>
		public const int CurrentMajorFormatVersion = 111;
		public const int CurrentMinorFormatVersion = 1;
		
		/// <summary>
		/// Compatible version of the Ralvidor Data File Extended format
		/// </summary>
		public const int CompatibleMajorFormatVersionMin = 110;
		/// <summary>
		/// Exclusive upper bound: ValidateHeader accepts major versions 110 through 119, so the
		/// current 111 passes and 120 fails.
		/// </summary>
		public const int CompatibleMajorFormatVersionMax = 120;

		/// <summary>
		/// Reads patient information (header) from garlara file
		/// </summary>
		/// <param name="garlaraFile">Full file path of the garlara file</param>
		/// <returns>Instance of XElement containing extended patient information (PatientInfo, Sessions) if read succesfully, otherwise - null</returns>
		public static XElement ReadPatientInfo(string garlaraFile)
		{
			XDocument xdocPatientInfo = null;

			// Open package file
			using (Package package = Package.Open(garlaraFile, FileMode.Open, FileAccess.Read))
			{
				// Header partUri pointing to package root
				Uri partUriHeader = PackUriHelper.CreatePartUri(new System.Uri (".\\" + ROOT_FILE_NAME, UriKind.Relative));
				// GetPart throws when the package has no such part, so a missing header ends in an
				// exception rather than a null result.
				PackagePart packagePart = package.GetPart(partUriHeader);

				using (Stream stream = packagePart.GetStream (FileMode.Open, FileAccess.Read)) 
    			{
					xdocPatientInfo = XDocument.Load (stream);
    			}
			}

			// The signature and major version are checked before any element is read, and a
			// failure throws instead of returning null.
			if (! ValidateHeader(xdocPatientInfo))
			{
				throw new Exception("Incorect file format. Invalid header.");
			}

			// Patient fields, then session fields, then segment fields are appended to this
			// element in that order.
			XElement patInfoReduced = new XElement(PATIENT_INFO);

			//   Зачитываем PatientInfo
			XElement patInfoElement = xdocPatientInfo.Root.Element(PATIENT_INFO);
			if (patInfoElement != null)
			{
				// Each child is handled by its Code attribute when present, otherwise by its ID
				// attribute; a child that parses by neither is dropped.
				foreach (var patientField in patInfoElement.Elements())
				{
					// Fields written with a numeric Code, as PatInfoField does for codes outside
					// PatInfoIDs, take this branch.
					var codeAttribute = patientField.Attribute("Code");
					if (codeAttribute != null)
					{
						PatInfoField.PatInfoIDEx fieldCode;
						// Enum.TryParse accepts a member name or a number, so Code="257" yields
						// PatientID (0x0101) and the output ID becomes "PatientID"; a number with
						// no member still parses and is written back as digits.
						var parsed = Enum.TryParse(codeAttribute.Value, out fieldCode);
						if (parsed)
						{
							String newId = fieldCode.ToString();
							String name = "";
							var nameAttribute = patientField.Attribute("Name");
							if(nameAttribute != null)
							{
								name = nameAttribute.Value;
								// The default name is used only when the Name attribute exists but
								// is empty; with no Name attribute the name stays empty.
								if(string.IsNullOrEmpty(name))
									name = PatInfoField.GetNameFromID((uint)fieldCode);
							}

							var valText = "";
							var valueAttribute = patientField.Attribute("Value");
							if (valueAttribute != null)
								valText = valueAttribute.Value;

							XElement newPatField = new XElement("Field", new XAttribute("ID", newId), new XAttribute("Name", name), new XAttribute("Value", valText));
							// These four codes are kept in the result but flagged Hidden.
							switch (fieldCode)
							{
								case PatInfoField.PatInfoIDEx.ProcessId:
								case PatInfoField.PatInfoIDEx.AlternateMediaPath:
								case PatInfoField.PatInfoIDEx.ExpertDoctorName:
								case PatInfoField.PatInfoIDEx.ExaminationID:
									newPatField.Add(new XAttribute("Hidden", true));
									break;
							}

							patInfoReduced.Add(newPatField);
						}
					}
					else
					{
						var idAttribute = patientField.Attribute("ID");
						PatInfoField.PatInfoIDs fieldId;
						// The ID attribute is parsed against PatInfoIDs, and the parsed member is
						// written back by its name.
						if (idAttribute != null && Enum.TryParse(idAttribute.Value, out fieldId))
						{
							var valText = "";
							var valueAttribute = patientField.Attribute("Value");
							if (valueAttribute != null)
								valText = valueAttribute.Value;

							String name = "";
							var nameAttribute = patientField.Attribute("Name");
							if (nameAttribute != null)
								name = nameAttribute.Value;

							// Unlike the Code branch, a missing Name attribute also falls back to
							// the default name here.
							if(string.IsNullOrEmpty(name))
								name = PatInfoField.GetNameFromID((uint)fieldId);

							XElement newPatField = new XElement("Field", new XAttribute("ID", fieldId), new XAttribute("Name", name), new XAttribute("Value", valText));
							if(fieldId == PatInfoField.PatInfoIDs.FileLocation)
								newPatField.Add(new XAttribute("Hidden", true));

							patInfoReduced.Add(newPatField);
						}
					}
				}
			}

			//Далее зачитываем Sessions
			XElement sessions = xdocPatientInfo.Root.Element(SESSIONS);

			// A header without Sessions is rejected even after patient fields were read.
			if (sessions == null)
			{
				throw new Exception("Incorect file format. Garlara sessions not found");
			}

			var sessionElements = sessions.Elements();
			if (sessionElements.Count() > 0)
			{
				foreach (var session in sessionElements)
				{
					var sessionValue = "";

					// Each session with an ID adds one hidden SessionInfo field. Its value is the
					// ID, followed by ";" and the SessionInfo/Register text when that text is
					// non-empty, e.g. ID 2 with register abc gives "2;abc". Sessions without an ID
					// add nothing.
					var idAttribute = session.Attribute("ID");
					if (idAttribute != null)
					{
						var idVal = idAttribute.Value;
						sessionValue += idVal;

						var sessionInfoElement = session.Elements().FirstOrDefault(e => e.Name == "SessionInfo");
						if (sessionInfoElement != null)
						{
							var regElement = sessionInfoElement.Element("Register");
							if (regElement != null)
							{
								var registerText = regElement.Value;
								if (!string.IsNullOrEmpty(registerText))
								{
									sessionValue = sessionValue + ";" + registerText;
								}
							}
						}

						patInfoReduced.Add(new XElement("Field", new XAttribute("ID", "SessionInfo"), new XAttribute("Name", "Session Information"), new XAttribute("Value", sessionValue), new XAttribute("Hidden", true)));
					}

					Console.WriteLine(session.Value);
				}
			}

			// Media segments come only from the first session, and an empty Sessions element
			// throws here, after the per-session pass.
			var firstSession = sessions.Elements().FirstOrDefault();

			if (firstSession == null)
			{
				throw new Exception("Incorect file format. Garlara sessions not found");
			}

			// Depository, MediaInfo and Segments are each optional; if any level is missing, no
			// segment fields are added.
			var depo = firstSession.Elements().FirstOrDefault(e => e.Name == "Depository");
			if (depo != null)
			{
				var info = depo.Elements().FirstOrDefault(e => e.Name == "MediaInfo");
				if (info != null)
				{
					var segments = info.Elements().FirstOrDefault(e => e.Name == "Segments");
					if (segments != null)
					{
						var mfileNames = segments.Elements("Segment");

						foreach (var mfile in mfileNames)
						{
							var mfn = mfile.Attribute("FileName");
							if (mfn != null)
							{
								var fileName = mfn.Value;

								// Each Segment with a FileName becomes a hidden field whose value
								// is that name and whose Name is empty.
								patInfoReduced.Add(new XElement("Field", new XAttribute("ID", "MeidaSegment"), new XAttribute("Name", ""), new XAttribute("Value", fileName), new XAttribute("Hidden", true)));
							}
						}
					}
				}
			}

			return patInfoReduced;
		}

		/// <summary>
		/// Returns false for a null document, for a Signature other than the Signature constant, or
		/// for a major version outside 110..119.
		/// </summary>
		private static bool ValidateHeader(XDocument xdoc)
		{
			if (xdoc == null)
			{
				return false;
			}

			bool valid = true;
			int majorVersion = 0;
			string versionTxt = string.Empty;
			string signature = string.Empty;
			XAttribute attr;

			attr = xdoc.Root.Attributes().FirstOrDefault(a => a.Name == "Version");
			if (attr != null)
			{
				versionTxt = attr.Value;
				if (!string.IsNullOrEmpty(versionTxt))
				{
					// Only the first three characters form the major version: "111.01" gives 111.
					// Text such as "9.5" fails to parse, leaving 0, which is below the minimum.
					if (versionTxt.Length > 3)
						versionTxt = versionTxt.Substring(0, 3);

					Int32.TryParse(versionTxt, out majorVersion);
				}
			}

			attr = xdoc.Root.Attributes().FirstOrDefault(a => a.Name == "Signature");
			if (attr != null)
			{
				signature = attr.Value;
			}

			// Checking for signature and version compatibility
			if (signature != Signature || majorVersion < CompatibleMajorFormatVersionMin || majorVersion >= CompatibleMajorFormatVersionMax)
			{
				valid = false;
			}

			return valid;
		}

		/// <summary>
		/// Decodes bytes from Index up to the first zero byte found within Length bytes, using the
		/// system default encoding; bytes X, Y, 0 with Index 0 and Length 3 give a two-character
		/// string. With no zero byte in the range the result is empty. Index+Length must not exceed
		/// the array length.
		/// </summary>
		static string ProcessString(byte[] p, int Index, int Length)
		{
			int nullPos = -1;
			for (int i = Index; i < Index + Length; i++)
			{
				if (p[i] == 0)
				{
					nullPos = i;
					break;
				}
			}
			string val = "";
			if (nullPos != -1)
				val = Encoding.Default.GetString(p, Index, nullPos - Index);

			return val;
		}
	}

}
