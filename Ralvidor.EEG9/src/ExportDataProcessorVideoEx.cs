using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.IO.Compression;
using System.Threading;

using Addin = Nostrum;
using Microsoft.Win32;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.GARLARAView;
using Ralvidor.Converters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Видеовыгрузка
	/// </summary>
	public class ExportDataProcessorVideoEx : ExportDataProcessorBase
	{
		// Разделитель выгрузки
		private char Separator = '\t';

		/// <summary>
		/// Captured when eegwindow is assigned, so the window must be set from the UI thread for
		/// Send to reach it.
		/// </summary>
		private SynchronizationContext context;

		// Окно ЭЭГ
		internal EEGWindow _eegwindow;

		internal EEGWindow eegwindow
		{
			get
			{
				return _eegwindow;
			}
			set
			{
				_eegwindow = value;
				context = SynchronizationContext.Current;
			}
		}

		public ExportDataProcessorVideoEx(string FileName, Session session, ExportTypeParametersBase ExportParameters, GARLARADocument Document)
			: base(FileName, session, ExportParameters, Document)
		{
		}

		/// <summary>
		/// Подготовка данных
		/// </summary>
		/// <returns></returns>
		public override bool PreProcessData(bool StandardMode)
		{
			// Формирование строки заголовка (имен каналов)
			StringBuilder sb = new StringBuilder();

			// One header column per wrapper, each followed by a tab.
			foreach (Wrapper wrapper in this.ProcessWrappersList)
			{
				// Имя канала данного врапера
				sb.Append(wrapper.channel_.Name).Append(Separator);
			}

			// Левая часть заголовка готова
			sb.AppendLine();

			WriteText(sb);

			return true;
		}

		/// <summary>
		/// Обработка данных
		/// </summary>
		/// <param name="IntervalList">Список интервалов (в формализме обработчика)</param>
		/// <returns>TRUE - успешное завершение; FALSE - во время обработки данных возникли ошибки</returns>
		public override bool CreateProcessData(List<TickInterval> IntervalList)
		{
			// Длина сегмента
			this.SegmentLength = 1000000;

			// Shift
			this.SegmentShift = 0;
			this.SegmentVariableLengthEnabled = true;
			this.SegmentVariableLengthLastEnabled = true;
			// Интервалы не разорванные
			this.SegmentBrokenEnabled = false;

			// Формирование списка сегментов для последовательной обработки
			CreateSegmentList(IntervalList, this.session.Depository.ArtifactList);

			if (!this.CheckSegmentList())
			{
				return false;
			}

			if (!this.InitializeSegmentedDataProcessing(this.session.ActiveView, this.SegmentLength))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Запись данных сегмента
		/// </summary>
		/// <param name="interval">Интервал сегмента</param>
		/// <returns></returns>
		protected override bool WriteData(TickInterval interval)
		{
			// Построчная расшифровка - одна строка - один отсчёт
			StringBuilder sb = new StringBuilder();

			// Смещение в сегменте данных выгрузки
			long SegmentOffsetStart = interval.Start;
			// Смещение в сегменте данных выгрузки
			long SegmentOffsetStop = interval.Stop;

			// Цикл по всем отсчётам (строкам) выгрузки сегмента
			for (long j = 0; j < interval.Length; j++)
			{
				// Цикл по всем столбцам (каналов данных и маркерам)
				foreach (var i in this.ProcessWrappersList)
				{
					// Wrappers without a data box produce an empty column, so rows keep the same
					// fields as the header.
					UnionDataBox dataBox = i.GetDataBox();
					if (dataBox != null)
					{
						if (i.PrimaryUID == UID.Impedance)
						{
							// Запись импедансов
							if (dataBox.union.data_int[j] != 0)
							{
								var impElement = new ImpedanceElement(dataBox.union.data_int[j]);
								if (!i.PrimaryUID.IsVOID())
								{
									sb.Append(impElement.ToExportString());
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
						else if (i.PrimaryUID == UID.Marker)
						{
							sb.Append(dataBox.union.data_int[j].ToString());
						}
						else
						{
							sb.Append(dataBox.union.data_float[j].ToString());
						}
					}

					sb.Append(this.Separator);
				}

				sb.Append(Environment.NewLine);
			}


			// Кадр в EEGWindow можно выполнить только в UI потоке
			this.context.Send((_) => {
				var OffsetInMs = SegmentOffsetStart;
				this.ExtractFrames(this.eegwindow, OffsetInMs);
			}, null);

			WriteText(sb);

			return true;
		}

		private void WriteText(StringBuilder sb)
		{
			// Encodes the text with the system ANSI code page.
			Encoding enc = Encoding.Default;
			char[] chars = sb.ToString().ToCharArray();
			byte[] chars2 = enc.GetBytes(chars);
		}

		/// <summary>
		/// Each call starts and stops frame extraction for a single 200x200 frame at the given
		/// offset and saves it as a bitmap named after the offset.
		/// </summary>
		private void ExtractFrames(EEGWindow eegwindow, long Offset)
		{
			var session = eegwindow.GetBoundSession();
			if (session != null)
			{
				int width = 200;
				int height = 200;

				Bitmap bmp = null;

				try
				{
					var additionalHeight = 0;

					var fwSize = new Size(width, height);

					var frameExtractParams = new FrameExtractParameters()
					{
						FrameSize = fwSize,
						DerivationPanelEnabled = false,
						ScaleMarkEnabled = false,
						HideMarkers = false,
						HideEpoches = true
					};

					eegwindow.FrameExtractStart(frameExtractParams);

					bmp = eegwindow.GetFrame(Offset, false);

					var imagePath = System.IO.Path.Combine(
						System.IO.Path.GetDirectoryName(this.FileName) ?? string.Empty,
						System.IO.Path.GetFileNameWithoutExtension(this.FileName) + Offset + ".bmp");

					bmp.Save(imagePath);
				}
				finally
				{
					if (bmp != null)
					{
						bmp.Dispose();
					}
					eegwindow.FrameExtractStop();
					eegwindow.ComplexUpdate(
						  PlotViewUpdateMode.PvupChannelDataV1
						| PlotViewUpdateMode.PvupChannelDataV2
						| PlotViewUpdateMode.PvupMarkers
						| PlotViewUpdateMode.PvupResults
						| PlotViewUpdateMode.PvupEpoches
						| PlotViewUpdateMode.PvupChannelScalesLeft
						| PlotViewUpdateMode.PvupActsSpectr
						| PlotViewUpdateMode.PvupArchivesSpectr
						| PlotViewUpdateMode.PvupEpochesSpectr
						| PlotViewUpdateMode.PvupRhythmsSpectr,

						DashboardUpdateMode.FilterByMontageChannels
						| DashboardUpdateMode.FilterByMontageDerivations
						| DashboardUpdateMode.FilterByMontageSpectralabilities
						| DashboardUpdateMode.FilterByHypnodensityAbilities
						| DashboardUpdateMode.FilterByOtherAbilities
						| DashboardUpdateMode.FilterByiEEGAbilities
						| DashboardUpdateMode.FilterByHDAbilities
						| DashboardUpdateMode.FilterByVideo
						| DashboardUpdateMode.FilterByMarkers
						| DashboardUpdateMode.FilterByEpochs,

						DerivationsUpdateMode.InterpretationMethods | DerivationsUpdateMode.DerivationsShowScalePanel);
				}
			}
		}
	}
}
