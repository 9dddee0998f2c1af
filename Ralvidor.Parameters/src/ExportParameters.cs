/*
 * Stores export settings: one parameter object per output file type, the active type, a default
 * output path, a real-time raw data flag, interval marking preferences and a short
 * most-recent-first list of paths. The per-type list is built lazily. GetParameters and Validate
 * call SetDefaults when the list is missing, and SetDefaults creates an entry for each type in its
 * fixed list through CreateDefaultParameters. GetActiveExportTypeParameters falls back to the
 * first entry when the active type has none. Clone copies the lists and nested objects so the copy
 * can be edited on its own.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
    /// <summary>
    /// Класс параметров экспорта данных
    /// </summary>
    public class ExportParameters : IParametersBase
    {
        /// <summary>
        /// ParamList and IntervalPrefs stay null until Validate runs, or until GetParameters or
        /// SetDefaults runs for ParamList. RecentPath stays null until UpdateRecentPath.
        /// </summary>
        public ExportParameters()
        {
        }

        /// <summary>
        /// Список параметров для контретного формата
        /// </summary>
        public List<Ralvidor.CommonData.ExportTypeParametersBase> ParamList;

        /// <summary>
        ///  Текущий тип выходного файла
        /// </summary>
        [XmlAttribute(AttributeName = "ActiveType")]
        public ForeignDataFileType ActiveExportType;

        /// <summary>
        ///  Путь по умолчанию
        /// </summary>
        [XmlAttribute(AttributeName = "CommonPath")]
        public string DefaultPath = @"D:\ZZZZZ";

        /// <summary>
        ///  Включить режим трансляции
        /// </summary>
        [XmlAttribute(AttributeName = "RealTimeRawData")]
        public bool RealTimeTransferRawDataModeEnabled;

        /// <summary>
        ///  Настройки разметки временных меток в выходном потоке
        /// </summary>
        [XmlElement(ElementName = "IntervalPrefs")]
        public Ralvidor.CommonData.IntervalPreferences IntervalPrefs;


        /// <summary>
        ///  последние пути сессии
        /// </summary>
        private const int RecentPathCount = 5;
        /// <summary>
        /// Most recent first, and at most RecentPathCount entries once UpdateRecentPath has run.
        /// Each path is written as its own RecentPath element.
        /// </summary>
        [XmlElement(ElementName = "RecentPath")]
        public List<string> RecentPath;

        /// <summary>
        /// Возвращает параметры для данного формата. Если параметров нет, создаются параметры по умолчанию
        /// </summary>
        /// <param name="DataType"></param>
        /// <returns></returns>
        public Ralvidor.CommonData.ExportTypeParametersBase GetParameters(ForeignDataFileType DataType, bool CreateIfAbsent)
        {
            if (this.ParamList == null) SetDefaults();

            foreach (var par in ParamList) if (par.DataType == DataType) return par;

            if (!CreateIfAbsent) return null;

            var paramNew = CreateDefaultParameters(DataType);

            if (paramNew != null)
                ParamList.Add(paramNew);

            return paramNew;
        }

        /// <summary>
        /// Never creates an entry. If the active type has no entry, the first list entry is used
        /// and ActiveExportType switches to its type; an empty list gives null. ActiveExportType is
        /// read before GetParameters may run SetDefaults, so a null list is searched with the old
        /// active type. An old value of Test, for example, finds nothing, and the first default
        /// entry becomes active.
        /// </summary>
        public ExportTypeParametersBase GetActiveExportTypeParameters()
        {
            var activePar = GetParameters(ActiveExportType, false);
            if (activePar == null && ParamList != null && ParamList.Count > 0)
            {
                var firstPar = ParamList[0];
                ActiveExportType = firstPar.DataType;
                activePar = firstPar;
            }
            return activePar;
        }

        /// <summary>
        /// Обновляет последние пути сессии
        /// </summary>
        /// <param name="newPath"></param>
        public void UpdateRecentPath(string newPath)
        {
            if (string.IsNullOrEmpty(newPath))
                return;

            if (RecentPath == null)
                RecentPath = new List<string>();

            // Comparison key: trimmed and lower-cased, so ' Exports ' and 'exports' count as the
            // same path. The list stores newPath exactly as given.
            var s_ = newPath.Trim().ToLower();

            int oldPos = RecentPath.FindIndex(
                              delegate (string x)
                              {
                                  return x.Trim().ToLower() == s_; // s_ закэшируется при поиске
                              }
                             );

            // Only the first matching entry is removed; the new path then goes to the front.
            if (oldPos >= 0 && (oldPos < RecentPath.Count))
            {
                RecentPath.RemoveAt(oldPos);
            }

            RecentPath.Insert(0, newPath);

            // Trims the tail back to RecentPathCount. Example with five entries [a,b,c,d,e]:
            // adding 'c' removes it and gives [c,a,b,d,e], while adding 'f' makes six entries and
            // 'e' is dropped.
            if (RecentPath.Count > RecentPathCount)
            {
                RecentPath.RemoveRange(RecentPathCount, RecentPath.Count - RecentPathCount);
            }

        }

        /// <summary>
        /// Creates missing interval preferences. It rebuilds the per-type list when that list is
        /// null or empty, which through SetDefaults also resets the default path, the real-time
        /// flag and the active type. Then every entry validates itself. ForceReset is not used.
        /// </summary>
        void IParametersBase.Validate(bool ForceReset)
        {
            if (IntervalPrefs == null)
                IntervalPrefs = new IntervalPreferences();

            if (ParamList == null || ParamList.Count == 0)
                SetDefaults();

            if (ParamList != null)
                foreach (var par in ParamList)
                    par.Validate();
        }

        /// <summary>
        /// Maps a file type to its type-specific parameter object with a default extension. Some
        /// types also get a subfolder of the documents path or an explicit Enabled value: Test
        /// starts disabled, and three other types start enabled. Two pairs of types share an
        /// extension, .eeg and .lor. A type without a case returns null, and both callers then add
        /// nothing.
        /// </summary>
        private ExportTypeParametersBase CreateDefaultParameters(ForeignDataFileType datatype)
        {
            switch (datatype)
            {
                case ForeignDataFileType.TXT:
                    {
                        return new Ralvidor.CommonData.ExportTypeParametersText(".txt");
                    }
                case ForeignDataFileType.CSV:
                    {
                        return new Ralvidor.CommonData.ExportTypeParametersCSV(".csv");
                    }
                case ForeignDataFileType.BinaryRalvidor:
                    {
                        return new Ralvidor.CommonData.ExportTypeParametersBinary(".bin");
                    }

                case ForeignDataFileType.Foreign_BrainLoc:
                    {
                        return new Ralvidor.CommonData.ExportTypeParametersBrainLoc(".eeg");
                    }
                case ForeignDataFileType.Foreign_EDF:
                    {
                        return new Ralvidor.CommonData.ExportTypeParametersEDF(".edf");
                    }
                case ForeignDataFileType.Foreign_WinEEG:
                    {
                        return new Ralvidor.CommonData.ExportTypeParametersWinEEG(".eeg");
                    }
                case ForeignDataFileType.Foreign_WinHRV:
                    {
                        return new Ralvidor.CommonData.ExportTypeParametersWinHRV(".crg");
                    }
                case ForeignDataFileType.LORETA:
                    {
                        var newpar = new Ralvidor.CommonData.ExportTypeParametersLoreta(".lor") as Ralvidor.CommonData.ExportTypeParametersBase;
                        newpar.Path = Ralvidor.CommonData.CommonProc.IncludeSeparator(Ralvidor.Parameters.PathParameters.MyDocumentsPath) + "Loreta";
                        return newpar;
                    }
                case ForeignDataFileType.SLORETA:
                    {
                        var newpar = new Ralvidor.CommonData.ExportTypeParametersSLoreta(".lor") as Ralvidor.CommonData.ExportTypeParametersBase;
                        newpar.Path = Ralvidor.CommonData.CommonProc.IncludeSeparator(Ralvidor.Parameters.PathParameters.MyDocumentsPath) + "Loreta";
                        return newpar;
                    }
                case ForeignDataFileType.GARLARA:
                    {
                        var newpar = new Ralvidor.CommonData.ExportTypeParametersGARLARA(".garlara") as Ralvidor.CommonData.ExportTypeParametersBase;
                        newpar.Enabled = true;
                        return newpar;
                    }
                case ForeignDataFileType.Test:
                    {
                        var newpar = new Ralvidor.CommonData.ExportTypeParametersTest(".tmp") as Ralvidor.CommonData.ExportTypeParametersBase;
                        newpar.Enabled = false;
                        return newpar;
                    }
                case ForeignDataFileType.VideoCompressedMkv:
                    {
                        var newpar = new Ralvidor.CommonData.ExportTypeParametersVideo(".mkv") as Ralvidor.CommonData.ExportTypeParametersBase;
                        newpar.Path = Ralvidor.CommonData.CommonProc.IncludeSeparator(Ralvidor.Parameters.PathParameters.MyDocumentsPath) + "Video";
                        newpar.Enabled = true;
                        return newpar;
                    }
                case ForeignDataFileType.Dicom:
                    {
                        var newpar = new Ralvidor.CommonData.ExportTypeParametersDICOM(".dcm") as Ralvidor.CommonData.ExportTypeParametersBase;
                        newpar.Path = Ralvidor.CommonData.CommonProc.IncludeSeparator(Ralvidor.Parameters.PathParameters.MyDocumentsPath) + "Dicom";
                        newpar.Enabled = true;
                        return newpar;
                    }
                default:
                    {
                        return null;
                    }
            }
        }
        /// <summary>
        /// Replaces ParamList with one default entry for each of the twelve listed types, in list
        /// order, skipping any type for which CreateDefaultParameters returns null. Each entry's
        /// own SetDefaults runs only after all entries are created. Test is not listed, so it
        /// appears only when requested through GetParameters. Finally, the default path becomes an
        /// Export folder under the documents path, real-time transfer is switched off and a fixed
        /// active type is chosen.
        /// </summary>
        public void SetDefaults()
        {
            ParamList = new List<Ralvidor.CommonData.ExportTypeParametersBase>();

            Ralvidor.CommonData.ExportTypeParametersBase paramOfDataType = null;

            var datatypes = new List<ForeignDataFileType>() {
                ForeignDataFileType.TXT,
                ForeignDataFileType.CSV,
                ForeignDataFileType.BinaryRalvidor,
                ForeignDataFileType.Foreign_BrainLoc,
                ForeignDataFileType.Foreign_EDF,
                ForeignDataFileType.Foreign_WinEEG,
                ForeignDataFileType.Foreign_WinHRV,
                ForeignDataFileType.LORETA,
                ForeignDataFileType.SLORETA,
                ForeignDataFileType.GARLARA,
                ForeignDataFileType.VideoCompressedMkv,
                ForeignDataFileType.Dicom,
            };

            foreach (var datatype in datatypes)
            {
                paramOfDataType = CreateDefaultParameters(datatype);
                if (paramOfDataType != null)
                    ParamList.Add(paramOfDataType);
            }

            foreach (var par in ParamList)
                par.SetDefaults();


            DefaultPath = Ralvidor.CommonData.CommonProc.IncludeSeparator(Ralvidor.Parameters.PathParameters.MyDocumentsPath) + "Export";
            RealTimeTransferRawDataModeEnabled = false;
            this.ActiveExportType = ForeignDataFileType.Foreign_WinEEG;
        }

        #region Clone

        /// <summary>
        /// MemberwiseClone copies the value fields and DefaultPath. ParamList and IntervalPrefs are
        /// then replaced by clones, so the copy owns its own entries. RecentPath gets a new list of
        /// the same string references, which is enough because strings are immutable.
        /// </summary>
        public object Clone()
        {
            ExportParameters newObject = MemberwiseClone() as ExportParameters;

            if (ParamList != null)
            {
                newObject.ParamList = new List<Ralvidor.CommonData.ExportTypeParametersBase>();
                foreach (var s in ParamList)
                    newObject.ParamList.Add(s.Clone() as Ralvidor.CommonData.ExportTypeParametersBase);
            }
            else newObject.ParamList = null;

            if (IntervalPrefs != null) newObject.IntervalPrefs = IntervalPrefs.Clone() as Ralvidor.CommonData.IntervalPreferences; else newObject.IntervalPrefs = null;

            if (RecentPath != null)
            {
                newObject.RecentPath = new List<string>();
                foreach (var s in RecentPath)
                    newObject.RecentPath.Add(s);
            }
            else newObject.RecentPath = null;

            return newObject;
        }
        #endregion
    }
}
