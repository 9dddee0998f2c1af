/*
 * Saves the license settings as XML: this object is serialized to a temporary file next to the
 * target, which then replaces the target. Save checks the configuration directory first, and
 * SaveXml writes every public field through XmlSerializer. A failure while writing the temporary
 * file leaves any existing license file untouched, because the old file is deleted only after the
 * write succeeds.
 */
namespace Ralvidor.Parameters
{
    using System;
    using System.Xml.Serialization;

    using Ralvidor.CommonData;
    using Ralvidor.Essentials;


    using LibraryCfgCmd = Ralvidor.CommonData.LibraryCommandID;
    using System.IO;

    [XmlRoot]
    public class LicenseParameters
    {
        public string Key;
        public string KeyFile;

        [XmlElement(ElementName="LicenseKey")]
        public string LicenseKey = "";

        /// <summary>
        /// Starts at construction time; deserialization replaces it with the stored value when the
        /// element is present.
        /// </summary>
        [XmlElement(ElementName = "ActivationDateTime")]
        public DateTime ActivationDateTime_ = DateTime.Now;

        public void Save()
        {
            CommonProc.CheckPath(PathParameters.ActiveConfigurationParametersPath, true);
            string newFileName = PathParameters.LicenseConfigFileName;
            string tempFileName = PathParameters.LicenseConfigFileName + @".tmp";

            // Делаем окончательное сохранение под временным именем
            // если все пройдет успешно - переименовываем в окончательное

            bool operationSucceeded = false;

            try
            {
                SaveXml(tempFileName);

                // The old file is deleted first because File.Move throws when the destination
                // already exists.
                if (File.Exists(newFileName))
                    File.Delete(newFileName);

                File.Move(tempFileName, newFileName);
                operationSucceeded = true;
            }
            finally
            {
                // Cleanup errors are swallowed so that a completed save does not report failure.
                if (operationSucceeded)
                {
                    try
                    {
                        if (File.Exists(tempFileName))
                            File.Delete(tempFileName);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        void SaveXml(string filename)
        {
            using (SafeFileStream pSafeStream = new SafeFileStream(filename, FileMode.Create, FileAccess.Write))
            {
                XmlSerializer x = new XmlSerializer(typeof(LicenseParameters));
                x.Serialize(pSafeStream.Stream, this);
            }
        }
    }
}
