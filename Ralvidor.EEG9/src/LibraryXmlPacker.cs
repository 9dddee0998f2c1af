#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml.XPath;
using Ralvidor.CommonData;
using Ralvidor.CommonData.XmlSerialization;
using Ralvidor.ObsaNor;

#endregion

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Упаковщик для распаковывания монтажей из Xml файла
    /// </summary>
    [XmlInclude(typeof(ViewComposite))]
    public class LibraryXmlPacker
    {
        [XmlElement(ElementName = "Item")]
        public List<LibraryItem> ItemList;
        /// <summary>
        /// Сохраняет упаковщик со списком элементов в файл с именем filename
        /// </summary>
        /// <param name="packer">Упаковщик со списком элементов для сохранения</param>
        /// <param name="filename">Имя файла для сохранения</param>
        /// <returns>TRUE в случае успеха, иначе - FALSE</returns>
        public static bool Save(LibraryXmlPacker packer, String filename)
        {
            try
            {
                using (SafeFileStream fs = new SafeFileStream(filename, FileMode.Create, FileAccess.Write, false))
                {
                    XmlSerializer serial = XmlSerializerService.GetXmlSerializer<LibraryXmlPacker>();
                    serial.Serialize(fs.Stream, packer);                    
                }
                return true;
            }
            catch (Exception)
            {				
            }
            return false;
        }

        /// <summary>
        /// Загружает упаковщик со списком элементов из файла filename.
        /// </summary>
        /// <param name="filename">Имя файла для загрузки</param>
        /// <returns>Упаковщик, загруженный из файла, или null</returns>
        public static LibraryXmlPacker Load(String filename)
        {
            LibraryXmlPacker packer = null;
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlSerializer serial = XmlSerializerService.GetXmlSerializer<LibraryXmlPacker>();
                    packer = (LibraryXmlPacker)serial.Deserialize(fs);
                    return packer;
                }
            }
            catch (Exception)
            {				
            }
            return null;
        }
    }
}
