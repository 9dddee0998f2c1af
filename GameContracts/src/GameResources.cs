/*
 * Stores game resources as ID/value string pairs and saves or loads them as XML files through
 * XmlSerializer. Each GameResourceString is written as a Resource element with ID and Value
 * attributes. Lookups scan the list in order and return either the first match or every match.
 * Write and Read catch any exception and report failure only as false or null. Read records the
 * path it loaded from in FileName, which is kept out of the XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace GameContracts
{
    public class GameResourceString
    {
        [XmlAttribute(AttributeName = "ID")]
        public String ID { get; set; }

        [XmlAttribute(AttributeName = "Value")]
        public String Value { get; set; }

        public GameResourceString(String ID, String Value)
        {
            this.ID = ID;
            this.Value = Value;
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while
        /// deserializing.
        /// </summary>
        public GameResourceString()
        {
        }

        public override string ToString()
        {
            return ID + "= " + Value;
        }
    }

    [XmlType("GameResources")]
    public class GameResources
    {
        public const String GameName = "NAME";
        public const String GameTitle = "TITLE";
        public const String MusicTrain = "MUSICTRAIN";
        public const String VideoTrain = "VIDEOTRAIN";
        public const String MusicRest = "MUSICREST";

        [XmlElement(ElementName = "Resource")]
        public List<GameResourceString> ResourceList;

        /// <summary>
        /// Returns the first matching Value, or null when the list is null or has no match; a
        /// stored null Value looks the same as a missing ID.
        /// </summary>
        public String GetResourceString(String ID)
        {
            if (ResourceList != null)
            foreach (var item in ResourceList)
                if (item.ID == ID)
                    return item.Value;
            return null;
        }

        /// <summary>
        /// Unlike the single lookup, this returns an empty list rather than null when nothing
        /// matches, and keeps any duplicates in list order.
        /// </summary>
        public List<String> GetResourceStrings(String ID)
        {
            List<String> L = new List<String>();
            if (ResourceList != null)
                foreach (var item in ResourceList)
                    if (item.ID == ID)
                        L.Add(item.Value);
            return L;
        }

        public void AddResourceString(String ID, String Value)
        {
            // The list is created before the ID checks, so even a rejected ID leaves an empty list
            // in place.
            if (ResourceList == null)
                ResourceList = new List<GameResourceString>();
            if (String.IsNullOrEmpty(ID))
                return;
            // An ID already present keeps its first value and the new value is dropped.
            if (GetResourceString(ID) != null)
                return;
            GameResourceString GR = new GameResourceString(ID, Value);
            ResourceList.Add(GR);
        }

        public GameResources()
        {
        }

        /// <summary>
        /// The type argument does not change the result; the serializer is always built for
        /// GameResources.
        /// </summary>
        static public XmlSerializer GetXmlSerializer<T>()
        {
            XmlSerializer XML = new XmlSerializer(typeof(GameResources));
            return XML;
        }

        [XmlIgnore]
        public String FileName
        {
            get;
            private set;
        }

        public bool Write(String FullFileName)
        {
            try
            {
                XmlSerializer XmlSer = GetXmlSerializer<GameResources>();
                // FileMode.Create replaces any existing file at that path.
                using (FileStream FS = new FileStream(FullFileName, FileMode.Create, FileAccess.Write))
                    XmlSer.Serialize(FS, this);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        static public GameResources Read(String FullFileName)
        {
            if (!File.Exists(FullFileName))
                return null;
            try
            {
                GameResources GSS = null;
                XmlSerializer XmlSer = GetXmlSerializer<GameResources>();
                // FileShare.Read lets other readers open the file while it is being deserialized.
                using (Stream FS = File.Open(FullFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    GSS = (GameResources)XmlSer.Deserialize(FS);
                // Set after deserializing because the property is XmlIgnore and has a private
                // setter.
                GSS.FileName = FullFileName;
                return GSS;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Writes a two-entry sample to a fixed path and reads it back, discarding the result.
        /// </summary>
        static public void Test()
        {
            String PathName = @"D:\!\game.xml";
            GameResources GR = new GameResources();
            GR.ResourceList = new List<GameResourceString>();
            GR.ResourceList.Add(new GameResourceString(MusicTrain, @"\xaxa\2.wav"));
            GR.ResourceList.Add(new GameResourceString(MusicRest, @"\xaxa\1.wav"));
            GR.Write(PathName);
            Read(PathName);

        }
    }
}
