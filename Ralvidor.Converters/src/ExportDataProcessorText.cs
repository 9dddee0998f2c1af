/*
 * Writes session channel data to a text stream as delimited rows. PreProcessData runs first: it
 * writes an optional patient header and a row of channel names, builds the occurrence list, resets
 * the occurrence cursor and creates the DC-removal filters. WriteData then turns each tick
 * interval into one line per sample, with a column for each channel that has a data box, followed
 * by occurrence and R-peak annotations. AppendOccurence moves the shared OccurrenceIndexLast
 * cursor forward only, so intervals have to arrive in increasing time order. All text passes
 * through WriteText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralvidor.ObsaNor;
using Depository = Ralvidor.ObsaNor.Depository;
using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.Converters
{
	/// <summary>
	/// Текстовый
	/// </summary>
	public class ExportDataProcessorText : ExportDataProcessorBase
	{
		/// <summary>
		/// Порядковый номер последней используемой окуренции (обязательно для записи в файл Text и только)
		/// </summary>
		protected int OccurrenceIndexLast = 0;

		public ExportDataProcessorText(string FileName, Session session, ExportTypeParametersBase ExportParameters, GARLARADocument Document)
			: base(FileName, session, ExportParameters, Document)
		{
			// Float samples are formatted with the current culture, so the decimal separator
			// follows the user's locale, for example "1,5" rather than "1.5".
			cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// Hook for subclasses to adjust channel names before they go into the name row. The base
		/// version returns the name unchanged.
		/// </summary>
		protected virtual string GetValidatedString(string s)
		{
			return s;
		}

		public override bool PreProcessData(bool StandardMode)
		{
			StringBuilder sb = new StringBuilder();
			ExportTypeParametersText etp = ActiveParams as ExportTypeParametersText;
			if (etp != null && etp.HeaderEnabled)
			{
				string TextHeader = GetHeader(etp.HidePrivateDataEnabled);
				if (!string.IsNullOrEmpty(TextHeader))
				{
					sb.AppendLine(TextHeader);
				}
			}
			// Every name is followed by Divider, so the name row ends with a trailing divider, as
			// the data rows do.
			foreach (Wrapper wrapper in ProcessWrappersList)
			{
				string name = GetValidatedString(wrapper.channel_.Name);
				sb.Append(name)
					.Append(Divider);
			}
			sb.AppendLine();
			WriteText(sb);
			// The occurrence list and a zero cursor must be in place before the first WriteData
			// call. One DC filter is created per processed channel at SamplingFrequency.
			CreateExportOccurrenceList(true);
			OccurrenceIndexLast = 0;
			CreateDCKiller(ProcessWrappersList.Count, SamplingFrequency);
			

			return true;
		}





		protected override bool WriteData(TickInterval interval)
		{
			ExportTypeParametersBaseEx etp = ActiveParams as ExportTypeParametersBaseEx;
			StringBuilder sb = new StringBuilder();
			InfoChannelElement unit = new InfoChannelElement();
			for (long nSample = 0; nSample < interval.Length; nSample++)
			{
				foreach (Wrapper fw in ProcessWrappersList)
				{
					UTID TId = UIDDefaultsEx.GetType(fw.channel_.UID);
					UnionDataBox db = fw.GetDataBox();
					if (db != null)
					{
						IFilter dcf = null;
						if (DCKillFilterList != null && TId.IsFilterable())
						{
							dcf = GetDCKillerFilter(fw.ProcessorIndex);
							// A frustrated filter is seeded with history [mean, 0] and set to
							// Normal, so it is seeded again only if it becomes frustrated again.
							if (dcf != null && dcf.IsFrustrated())
							{
								// The number of samples averaged is min(interval.Length,
								// SamplingFrequency). At 250 Hz with a 1000-sample interval, the
								// first 250 float samples are averaged.
								long Halflength = interval.Length;
								if (Halflength > SamplingFrequency)
								{
									Halflength = SamplingFrequency;
								}
								double avg = 0;
								for (int i = 0; i < Halflength; i++)
								{
									float v = db.union.data_float[i];
									avg += v;
								}
								double a = avg / Halflength; dcf.SetHistoryData(new[] { a, 0.0 });
								dcf.SetState(FilterState.Normal);
							}
						}
						// Formatting depends on the primary UID. Integer-coded channels read
						// data_int, while the default branch reads data_float and passes it
						// through the DC filter when one was found.
						switch (fw.PrimaryUID)
						{
							case UID.AD_Converter_client:
								if (etp.DecodeADChannels)
								{
									// When decoding, a zero word writes no value, only the
									// divider. Without decoding, the raw int is printed as
									// unsigned, so -1 prints as 4294967295.
									if (db.union.data_int[nSample] != 0)
									{
										InfoChannelElement ICE = unit.Decode(db.union.data_int[nSample], fw.DeviceIndex);
										if (ICE != null)
										{
											if (!fw.PrimaryUID.IsVOID())
											{
												sb.Append(ICE.ToExportString());
											}
											else
											{
												sb.Append("0");
											}
										}
										else
										{
											sb.Append("0");
										}
									}
								}
								else
								{
									uint nu = (uint)db.union.data_int[nSample];
									sb.Append(nu);
								}
								break;
							case UID.AccelerometerUID:
								if (etp.DecodeADChannels)
								{
									if (db.union.data_int[nSample] != 0)
									{
										uint x1 = (uint)db.union.data_int[nSample];

										// The raw word is printed as 8 hex digits followed by the
										// body-position symbol, for example 0x1A2B becomes
										// "00001A2B" plus the symbol.
										string Symbol = BodyPositionCommon.GetSymbol(BodyPositionCommon.CalculateteBodyPosition(x1, null));
										sb.AppendFormat("{0} {1}", x1.ToString("X8"), Symbol);
									}
									else
									{
										sb.Append("0");
									}
								}
								else
								{
									int a = db.union.data_int[nSample];
									sb.AppendFormat("{0}", a);
								}
								break;
							case UID.VPFrame:
								if (etp.DecodeADChannels)
								{
									if (db.union.data_int[nSample] != 0)
									{
										int vc = db.union.data_int[nSample];
										string a = "";
										// Int32.MaxValue prints as "-". A word with the high bit
										// set prints only its low 31 bits, so that bit plus 42
										// prints "42".
										if (vc == Int32.MaxValue)
										{//Недействительное значение, ошибка декодирования видео пакета
											a = "-";
										}
										else if ((vc & 0x80000000) > 0)
										{//Прерванный кадр
											a = (vc & 0x7FFFFFFF).ToString();
										}
										else
										{
											a = vc.ToString();
										}

										sb.Append(a);
									}
									else
									{
										sb.Append("0");
									}
								}
								else
								{
									sb.Append(db.union.data_int[nSample]);
								}
								break;
							case UID.marker:
								long x = db.union.data_int[nSample];
								sb.Append(x.ToString());
								break;

							default:
								float ui = db.union.data_float[nSample];
								// dcf is non-null only for filterable types when a DC filter list
								// exists.
								if (dcf != null)
								{
									ui = dcf.Apply(ui);
								}
								sb.Append(ui.ToString(cultureInfo));
								break;
						}
						// Channels with a null data box add no column, so a row can have fewer
						// columns than the name row.
						sb.Append(Divider);
					}
				}
				// Annotations go at the end of the row, matched against the absolute tick offset
				// interval.Start + nSample.
				if (ActiveParams.OccurrencesEnabled)
				{
					long CurrentOffset = interval.Start + nSample;
					AppendOccurence(sb, CurrentOffset, ref OccurrenceIndexLast);
				}
				sb.Append(Environment.NewLine);
			}
			WriteText(sb);
			return true;
		}


		/// <summary>
		/// Includes occurrences at exactly this offset, and comments whose span covers it. The scan
		/// stops at the first occurrence after the offset, which relies on the list being ordered
		/// by CollapsedOffset.
		/// </summary>
		private void AppendOccurence(StringBuilder TextBuilder, long CurrentOffset, ref int OccurrenceIndex)
		{
			if (exportOccurencesList != null)
			{
				for (int i = OccurrenceIndex; i < exportOccurencesList.Count; i++)
				{
					Depository.Occurrence occurr = exportOccurencesList[i];
					bool Include = false;
					if (occurr.CollapsedOffset == CurrentOffset)
					{
						Include = true;
					}
					else if (occurr.CollapsedOffset < CurrentOffset)
					{//Это окуренция
						if (occurr.GlobalType == OccurrenceTypes.ET_Comment && occurr.CollapsedOffset + occurr.CollapsedLength > CurrentOffset)
						{//Это комментарий
							Include = true;
						}
					}
					else if (occurr.CollapsedOffset > CurrentOffset)
					{
						break;
					}
					if (Include)
					{
						if (occurr.GlobalType == OccurrenceTypes.ET_Comment)
						{
							DateTime AbsoluteTime = occurr.AbsoluteDateTime;
							long deltaTicks = CurrentOffset - occurr.CollapsedOffset;

							// At the comment's own offset, its stored time is shown without
							// seconds. Inside the span, the elapsed time is added and seconds are
							// shown: if TicksToSeconds returns 2.5, 2500 ms are added.
							if (deltaTicks > 0)
							{
								double seconds = session.Parameters.TicksToSeconds(deltaTicks);
								AbsoluteTime = AbsoluteTime.AddMilliseconds(seconds * 1000);
							}
							bool IncludeSeconds = deltaTicks > 0;
							string text_title = exportOccurencesList[i].GetDisplayedTitleText();
							string text_time = exportOccurencesList[i].GetDisplayedTitleTime(AbsoluteTime, IncludeSeconds);

							TextBuilder.AppendFormat("{0} {1}", text_time, text_title).Append(Divider);

						}
						else
						{
							string text = exportOccurencesList[i].GetDisplayedTitle(false, true);
							TextBuilder.Append(text)
								.Append(Divider);

						}
						// Later samples start searching after this occurrence.
						OccurrenceIndex = i + 1;
					}
				}
			}
			if (HROccurrence != null)
			{
				// Rate is 60 × master sampling frequency divided by the ticks since the previous R
				// peak. At 500 Hz with 400 ticks, 30000 / 400 = 75, which writes "RPeak(75)".
				// Saving PartialStartIndex lets later searches resume at the matched cluster.
				float MinuteSampling = 60.0f * session.Parameters.MasterSamplingFrequency;
				for (int i = HROccurrence.Tail.Clusters.PartialStartIndex.Value;
						i < HROccurrence.Tail.Clusters.Items.Count;
						i++)
				{
					long CollapsedOffsetStart = HROccurrence.Tail.Clusters.Items[i].CollapsedOffsetStart;
					if (CollapsedOffsetStart == CurrentOffset)
					{
						long DeltaCollapsed = CurrentOffset - LastHROffset;
						double PulseActivity = MinuteSampling / DeltaCollapsed;
						string text = string.Format("RPeak({0})", (int)PulseActivity);
						TextBuilder.Append(text).Append(Divider);
						HROccurrence.Tail.Clusters.PartialStartIndex = i;
						LastHROffset = CurrentOffset;
						break;
					}
					else if (CollapsedOffsetStart > CurrentOffset)
					{
						break;
					}
				}
			}
		}



		/// <summary>
		/// Builds "name: value" lines. It skips service IDs, ED_ID, and codes of 128 or more other
		/// than ED_DiagnosisIRB. It returns an empty string when there is no patient information,
		/// and PreProcessData then writes no header line.
		/// </summary>
		private string GetHeader(bool HidePrivateData)
		{
			StringBuilder sb = new StringBuilder();
			List<PatInfoField> FieldsToProcess = new List<PatInfoField>();
			PatientInformation patdict = Document.GetPatientInformation(false, HidePrivateData);
			if (patdict != null)
			{
				DateTime ExamDateTime = DateTime.MinValue;
				DateTime BirthDate = DateTime.MinValue;
				if (patdict.PatInfoFields != null)
				{
					foreach (PatInfoField element in patdict.PatInfoFields)
					{
						if (PatDataConst.IsServiceID(element.IDCode))
						{
							continue;
						}

						if (element.IDCode < 128u)
						{
							if (element.IDCode == (uint)PatInfoID.ED_ID)
							{//Не имеет практической ценности и не обрабатывается
								continue;
							}
						}
						else
						{
							if (element.IDCode != (uint)PatInfoID.ED_DiagnosisIRB)
							{
								continue;
							}
						}
						FieldsToProcess.Add(element);
					}
					BirthDate = patdict.GetBirthDate_DateTime();
					ExamDateTime = patdict.GetExamDateTime(true);
					for (int i = 0; i < FieldsToProcess.Count; i++)
					{
						PatInfoField element = FieldsToProcess[i];
						uint name_id = element.IDCode;
						string name;
						if (string.IsNullOrEmpty(element.Name))
						{
							// A field without its own name gets the standard name for its ID.
							name = PatDataConst.GetStardardPatientInfoName(name_id, ExternalApplicationMode.Full);
						}
						else
						{
							name = element.Name;
						}
						string value = element.Value;
						// Date and time fields are replaced by values taken from the
						// patient-information date accessors and formatted in the current culture.
						switch (element.ID)
						{
							case PatInfoID.ED_DateBirth:
								value = BirthDate.ToShortDateString();
								break;
							case PatInfoID.ED_DateRec:
								value = ExamDateTime.ToShortDateString();
								break;
							case PatInfoID.ED_TimeRec:
								value = ExamDateTime.ToLongTimeString();
								break;
						}
						sb.AppendFormat("{0}: {1}{2}", name, value, Environment.NewLine);
					}
				}

			}
			return sb.ToString();
		}

		private void WriteText(StringBuilder sb)
		{
			// Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
			// Core, so the byte output depends on the runtime.
			Byte[] texta = Encoding.Default.GetBytes(sb.ToString().ToCharArray());
			stream.Write(texta, 0, texta.Length);
		}

	}
}
