/*
 * Holds the media segments and the device parameter records for a player. It hands out device
 * identifiers, deep-copies itself and writes itself to an XML backup file. A device description is
 * matched against existing records on five fields. When none matches, a new record gets an
 * identifier made of a type prefix and a random number, redrawn until no record in
 * DeviceParamsList uses it. Segments is created by the constructor, while the device list is
 * created on the first add. Clone copies both lists item by item, so the copy shares no list with
 * the original.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Win32API;
using MS = Ralvidor.Essentials;
using System.IO;

namespace Ralvidor.ObsaNor
{
    #region MediaInformation

    /// <summary>
    /// Описатель информации о медиа-данных для проигрывателя
    /// </summary>
    [Serializable]
    public class MediaInformation : ICloneable
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public MediaInformation() 
        {
            // Segments starts as an empty list; DeviceParamsList stays null until the first device
            // is added.
            this.Segments = new List<MediaSegment>();
        }

        /// <summary>
        /// Добавить устройство и получить присвоенный ему идентификатор
        /// </summary>
        private MediaDeviceParameters CreateMediaDeviceParameters(MediaDeviceDescription Description)
        {
            // A null description yields null and adds nothing to the list.
            if (Description != null)
            {
                MediaDeviceParameters parameters = new MediaDeviceParameters(Description);
                string deviceID = "NONE";
                // Identifiers are redrawn until the lookup by identifier finds no record with that
                // value; the loop has no retry limit, so it depends on unused identifiers
                // remaining for the prefix.
                while (true)
                {
                    // The identifier is the type prefix immediately followed by the random number
                    // in decimal, with no separator and no padding.
                    deviceID = string.Format("{0}{1}",
                        MediaDeviceParameters.GetDeviceTypePrefix(parameters.DeviceType),
                        CommonProc.GetRandom(2047));
                    if (GetMediaDeviceParameters(deviceID) == null)
                    {
                        break;
                    }
                }
                // The identifier is assigned only after the uniqueness check and the record is
                // then appended, so a later lookup by this identifier finds it.
                parameters.DeviceID = deviceID;
                if (this.DeviceParamsList == null)
                {
                    this.DeviceParamsList = new List<MediaDeviceParameters>();
                }
                this.DeviceParamsList.Add(parameters);
                return parameters;
            }
            return null;
        }

        /// <summary>
        /// Добавить устройство и получить присвоенный ему идентификатор
        /// </summary>
        public string AddMediaDeviceParameters(MediaDeviceDescription Description)
        {
            // For a non-null description this creates a new record even when an identical device
            // is already listed; GetMediaDeviceParametersDeviceID is the find-or-add path that
            // reuses existing records.
            MediaDeviceParameters newParameters = CreateMediaDeviceParameters(Description);
            if (newParameters != null)
            {
                return newParameters.DeviceID;
            }
            return null;
        }

        /// <summary>
        /// Получить идентификатор устройства
        /// </summary>
        public string GetMediaDeviceParametersDeviceID(MediaDeviceDescription Description)
        {
            // Returns the identifier of the first record matching all five fields of the
            // description; otherwise it registers the description and returns the new identifier.
            // A null description gives null.
            if (Description != null)
            {
                MediaDeviceParameters parameters = GetMediaDeviceParameters(Description);
                if (parameters != null)
                {
                    return parameters.DeviceID;
                }
                return this.AddMediaDeviceParameters(Description);
            }
            return null;
        }

        /// <summary>
        /// Получить устройство, идентичное описанию
        /// </summary>
        private MediaDeviceParameters GetMediaDeviceParameters(MediaDeviceDescription Description)
        {
            if (this.DeviceParamsList != null)
            {
                foreach (MediaDeviceParameters parameters in this.DeviceParamsList)
                {
                    // Records are compared on Name, Location, both URI fields and DeviceType with
                    // ==, and the first match in list order wins; Description must not be null,
                    // which both callers check before calling.
                    if (parameters.Name == Description.Name &&
                        parameters.Location == Description.Location &&
                        parameters.DeviceUri == Description.DeviceUri &&
                        parameters.DeviceUri_ == Description.DeviceUri_ &&
                        parameters.DeviceType == Description.DeviceType)
                    {
                        return parameters;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Получить устройство по DeviceID
        /// </summary>
        public MediaDeviceParameters GetMediaDeviceParameters(string DeviceID)
        {
            if (this.DeviceParamsList != null)
            {
                foreach (MediaDeviceParameters parameters in this.DeviceParamsList)
                {
                    // Identifiers are compared with string ==, so case matters; the first record
                    // with the identifier is returned.
                    if (parameters.DeviceID == DeviceID)
                    {
                        return parameters;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the directory depth first, checking the files of each directory before descending
        /// into its subdirectories; every file accepted by IsFileValid is added by its full path
        /// converted to upper case.
        /// </summary>
        private static void PopulateFileList(string path, List<string> filelist,
            Func<FileInfo, bool> IsFileValid)
        {
            DirectoryInfo di = new DirectoryInfo(path);

            foreach (FileInfo fi in di.GetFiles())
            {
                if (IsFileValid.Invoke(fi))
                {
                    filelist.Add(fi.FullName.ToUpper());
                }
            }

            foreach (DirectoryInfo sdi in di.GetDirectories())
            {
                PopulateFileList(sdi.FullName, filelist, IsFileValid);
            }
        }

        #region Actualization
        internal static bool RemoveTemporaryMediaFiles(CommonData.MediaPath mpath,
            List<string> ExtList)
        { return false; }

        internal bool RemoveUnusedMediaFiles(CommonData.MediaPath mpath,
            List<string> ExtList)
        {
            return false;
        }

        /// <summary>
        /// Сохранить резервную копию
        /// </summary>
        /// <param name="mpath">MediaPath объект</param>
        public void UpdateBackUp(CommonData.MediaPath mpath)
        {
            MediaInformation mi = this;
            // mpath is changed in place: its compact name is set to the backup name before the
            // full path is read from it, so the caller's object refers to the backup file
            // afterwards.
            mpath.CompactFileName = "_mediainfo.xml";
            string fileName = mpath.FullFileName;
            try
            {
                // FileMode.Create truncates an existing backup, so each call replaces the previous
                // copy; the using block disposes the stream before any exception reaches the catch
                // block.
                using (SafeFileStream fs =
                    new SafeFileStream(fileName, FileMode.Create, FileAccess.Write, false))
                {
                    XmlSerializer xs = CommonData.XmlSerialization.XmlSerializerService.GetXmlSerializer<MediaInformation>();
                    // DeviceParamsList is written as repeated Device elements because of its
                    // XmlElement attribute.
                    xs.Serialize(fs.Stream, mi);
                }
            }
            catch (Exception E)
            {
                // The failure message is passed on to the caller with the original exception.
                string Message = "MediaInformation. Save As " + fileName + "/n" + E.ToString();
                // Any failure, including a serialization error, reaches the caller as an
                // IOException carrying the file name, with the original exception as
                // InnerException.
                throw new IOException(Message, E);
            }
        }
        #endregion
        /// <summary>
        /// создание тестовой медиа информации
        /// </summary>
        public static MediaInformation CreateTestMediaInformation(Session session)
        {
            return new MediaInformation();
        }
        #region ICloneable Members
        public object Clone()
        {
            // MemberwiseClone copies only the list references, so both lists are replaced below
            // with new lists of cloned items, and a null list stays null.
            MediaInformation Result = this.MemberwiseClone() as MediaInformation;
            if (this.Segments != null)
            {
                Result.Segments = new List<MediaSegment>();
                foreach (MediaSegment item in this.Segments)
                {
                    // The depth of each copy depends on the item's own Clone; the result is cast
                    // with as, so a Clone that returned another type would add null.
                    Result.Segments.Add(item.Clone() as MediaSegment);
                }
            }
            else
            {
                Result.Segments = null;
            }
            if (this.DeviceParamsList != null)
            {
                Result.DeviceParamsList = new List<MediaDeviceParameters>();
                foreach (MediaDeviceParameters item in this.DeviceParamsList)
                {
                    Result.DeviceParamsList.Add(item.Clone() as MediaDeviceParameters);
                }
            }
            else
            {
                Result.DeviceParamsList = null;
            }
            return Result;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Получить список используемых устройств для каналов
        /// </summary>
        [XmlElement(ElementName = "Device")]
        public List<MediaDeviceParameters> DeviceParamsList;
        /// <summary>
        /// Возвращает коллекцию медиа-данных
        /// </summary>
        public List<MediaSegment> Segments;
        #endregion
    }
    #endregion
}
