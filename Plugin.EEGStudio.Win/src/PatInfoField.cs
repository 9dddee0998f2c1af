/*
 * Models one patient-information entry as a numeric code with an optional name and text value,
 * serialized by XmlSerializer as the attributes ID, Code, Name and Value. Each code is held twice:
 * idcode keeps the raw number, and id holds the matching PatInfoIDs member or Unknown. The ID and
 * IDCode setters keep the two in step. Codes outside PatInfoIDs, such as PatInfoIDEx values,
 * travel in the Code attribute. GetNameFromID maps codes to display names from the Strings
 * resources.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Plugin.EEGStudio.Win
{
	/// <summary>
	/// Serializable class containing one patient and file information
	/// </summary>
	[Serializable]
	public class PatInfoField : ICloneable
	{
		/// <summary>
		/// Preconfigured list of possible fields in the created windows GUI
		/// </summary>
		public enum PatInfoIDs : uint
		{
			/// <summary>
			/// A code with a member here is written by name in the ID attribute; any other code is
			/// serialized as ID Unknown plus a numeric Code.
			/// </summary>
			Unknown			  = 0x0000,
			Name			  = 0x0001,
			DOB				  = 0x0002,
			Gender			  = 0x0003,
			Code			  = 0x0004,
			Address			  = 0x0005,
			Phone			  = 0x0006,
			Job				  = 0x0007,
			Passport		  = 0x0008,
			Direction		  = 0x0009,
			DeceaseHistory	  = 0x000A,
			Profession		  = 0x000B,
			Reserved		  = 0x000C,
			ExamName		  = 0x000D, //Методика исследования
			ExamDate		  = 0x000E,
			ExamTime		  = 0x000F,
			Age				  = 0x0010,
			Diagnose		  = 0x0011,
			PrimDiagnose	  = 0x0012,
			Comment			  = 0x0013,
			Doctor			  = 0x0014,
			Height			  = 0x0015,
			Weight			  = 0x0016,
			Coeff			  = 0x0017,
			Edist			  = 0x0018,
			SPressure		  = 0x0019,
			DPressure		  = 0x001a,
			Blood			  = 0x001b,
			FileLocation	  = 0x1000
		};

		/// <summary>
		/// None of these values equals a PatInfoIDs value, which the shared switch in GetNameFromID
		/// depends on. IDCode stores these codes with id set to Unknown.
		/// </summary>
		public enum PatInfoIDEx : uint
		{			
			// Patient Info			
			PatientID			 = 0x0101,
			DeviceID			 = 0x0104,
			ExaminationID		 = 0x0201,
			_ExaminationState	 = 0x0202,
			_ExaminationDescription = 0x0203,
			DiseaseHistoryText	 = 0x0102,
			ExaminationSamplingFrequency = 0x010f,
			ExpertDoctorName	 = 0x1003,
			OrganizationName	 = 0x1004,
			AlternateMediaPath   = 0x1020,
			ProcessId			 = 0x1005,
			ExaminationGUID		 = 0x0f00,
			AgeFormat			 = 0x1006,
			AgeFormatEx			 = 0x1007,
			DateFormat			 = 0x1008,
		};

		private PatInfoIDs id;
		/// <summary>
		/// Raw code, the only place where a code that PatInfoIDs cannot express is kept.
		/// </summary>
		private UInt32 idcode;
		private String _name = "";
		private String _Value = "";

		private PatInfoField()
		{

		}

		/// <summary>
		/// Name may be null here; SetDefaultName or PatientDataDictionary.SetDefaults can fill it
		/// later.
		/// </summary>
		public PatInfoField(PatInfoIDs ID, String Value, String	Name = null)
		{
			this.ID		= ID;
			_name		= Name;
			_Value		= Value;
		}

		/// <summary>
		/// Goes through IDCode so that id is derived: 5 gives Address, and 0x0101 gives Unknown.
		/// </summary>
		public PatInfoField(UInt32 IDCode, String	Value, String	Name = null)
		{
			this.IDCode = IDCode;
			this._name		= Name;
			this._Value		= Value;
		}
		
		/// <summary>
		/// Always serialized; for a code outside PatInfoIDs it appears as Unknown and the real
		/// number goes in Code.
		/// </summary>
		[XmlAttribute(AttributeName = "ID")]
		public PatInfoIDs ID
		{
			get { return id; }
			set
			{ 
				id = value; 
				idcode = (UInt32)value; 
			}
		}

		[XmlIgnore]
		public UInt32 IDCode
		{
			get { return idcode; }
			set 
			{
				idcode = value;					
				if(Enum.IsDefined(typeof(PatInfoIDs), value))
					id = (PatInfoIDs)value;
				else
					id = PatInfoIDs.Unknown; 
			}
		}

		/// <summary>
		/// The getter returns null for codes that PatInfoIDs defines, so XmlSerializer omits Code
		/// for them; otherwise it returns the decimal code, e.g. "257". The setter ignores empty or
		/// non-decimal text and otherwise routes through IDCode, so id is derived too.
		/// </summary>
		[XmlAttribute(AttributeName = "Code")]
		public String _IDCode 
		{
			get
			{
				if(!Enum.IsDefined(typeof(PatInfoIDs), idcode))
					return idcode.ToString();
				else
					return null;
			}
			set 
			{
				if(String.IsNullOrEmpty(value))
					return;

				UInt32 idCode;
				var parsed = UInt32.TryParse(value, out idCode);
				if (parsed) {
					IDCode = idCode;
				}
			}
		}

		[XmlAttribute(AttributeName = "Name")]
		public String Name
		{
			get { return _name; }
			set { _name = value; }
		}

		[XmlAttribute(AttributeName = "Value")]
		public String Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		public object		Clone()
		{
			// Shallow copy; every field is a string or a value type, so the copy shares no mutable
			// state with the original.
			return MemberwiseClone();
		}

		/// <summary>
		/// Example: Address, code 5, Name "Addr" and Value "x" give "Address 5 Addr x"; an empty
		/// Name or Value is left out with its separator.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(id);
			sb.Append(" ");
			sb.Append(idcode);
			sb.Append(" ");

			if(!string.IsNullOrEmpty(Name))
			{
				sb.Append(Name);
				sb.Append(" ");
			}

			if (!string.IsNullOrEmpty(Value))
			{
				sb.Append(Value);
			}

			return sb.ToString();
		}
		/// <summary>
		/// Overwrites Name unconditionally, and may set an empty string for a code with no mapped
		/// name.
		/// </summary>
		public void		SetDefaultName()
		{ 
			this.Name = GetNameFromID(this.IDCode);
		}

		public static String GetNameFromID(PatInfoIDs Id)
		{
			return GetNameFromID((UInt32)Id);
		}

		/// <summary>
		/// Switches on the raw number so that both PatInfoIDs and PatInfoIDEx codes can be named.
		/// Unmapped codes such as Unknown, Reserved or DeviceID return an empty string, as
		/// FileLocation and ExpertDoctorName do explicitly; AlternateMediaPath gets a fixed
		/// literal.
		/// </summary>
		public static String GetNameFromID(UInt32 Id)
		{
			string Name = String.Empty;

			switch (Id)
			{
				case (UInt32)PatInfoIDs.Name:
					Name = Strings.PatInfo_Name_Name;
					break;
				case (UInt32)PatInfoIDs.DOB:
					Name = Strings.PatInfo_DOB_Name;
					break;
				case (UInt32)PatInfoIDs.Gender:
					Name = Strings.PatInfo_Gender_Name;
					break;
				case (UInt32)PatInfoIDs.Code:
					Name = Strings.PatInfo_Code_Name;
					break;
				case (UInt32)PatInfoIDs.Address:
					Name = Strings.PatInfo_Address_Name;
					break;
				case (UInt32)PatInfoIDs.Phone:
					Name = Strings.PatInfo_Phone_Name;
					break;
				case (UInt32)PatInfoIDs.Job:
					Name = Strings.PatInfo_Job_Name;
					break;
				case (UInt32)PatInfoIDs.Passport:
					Name = Strings.PatInfo_Passport_Name;
					break;
				case (UInt32)PatInfoIDs.Direction:
					Name = Strings.PatInfo_Direction_Name;
					break;
				case (UInt32)PatInfoIDs.DeceaseHistory:
					Name = Strings.PatInfo_DeceaseHistory_Name;
					break;
				case (UInt32)PatInfoIDs.Profession:
					Name = Strings.PatInfo_Profession_Name; ;
					break;
				case (UInt32)PatInfoIDs.ExamName:
					Name = Strings.PatInfo_ExamName_Name;
					break;
				case (UInt32)PatInfoIDs.ExamDate:
					Name = Strings.PatInfo_ExamDate_Name;
					break;
				case (UInt32)PatInfoIDs.ExamTime:
					Name = Strings.PatInfo_ExamTime_Name;
					break;
				case (UInt32)PatInfoIDs.Age:
					Name = Strings.PatInfo_Age_Name;
					break;
				case (UInt32)PatInfoIDs.Diagnose:
					Name = Strings.PatInfo_Diagnose_Name;
					break;
				case (UInt32)PatInfoIDs.PrimDiagnose:
					Name = Strings.PatInfo_PrimDiagnose_Name;
					break;
				case (UInt32)PatInfoIDs.Comment:
					Name = Strings.PatInfo_Comment_Name;
					break;
				case (UInt32)PatInfoIDs.Doctor:
					Name = Strings.PatInfo_Doctor_Name;
					break;
				case (UInt32)PatInfoIDs.Height:
					Name = Strings.PatInfo_Height;
					break;
				case (UInt32)PatInfoIDs.Weight:
					Name = Strings.PatInfo_Weight;
					break;
				case (UInt32)PatInfoIDs.Coeff:
					Name = Strings.PatInfo_Coeff;
					break;
				case (UInt32)PatInfoIDs.Edist:
					Name = Strings.PatInfo_Edist;
					break;
				case (UInt32)PatInfoIDs.SPressure:
					Name = Strings.PatInfo_SPressure;
					break;
				case (UInt32)PatInfoIDs.DPressure:
					Name = Strings.PatInfo_DPressure;
					break;
				case (UInt32)PatInfoIDs.Blood:
					Name = Strings.PatInfo_Blood;
					break;
				case (UInt32)PatInfoIDEx.ExaminationID:
					Name = Strings.PatInfo_ExaminationID;
					break;
				case (UInt32)PatInfoIDEx.PatientID:
					Name = Strings.PatInfo_PatientID;
				break;
				case (UInt32)PatInfoIDs.FileLocation:
					Name = "";
					break;
				case (UInt32)PatInfoIDEx.ExpertDoctorName:
					Name = "";
					break;
				case (UInt32)PatInfoIDEx.OrganizationName:
					Name = Strings.PatInfo_Organization;
					break;
				case (UInt32)PatInfoIDEx.AlternateMediaPath:
					Name = "AlternateMediaPath";

					break;
				default:
					break;
			}

			return Name;
		}
	};
}
