/*
 * Pairs a processing type with a use count. Both are stored as the XML attributes Type and Count,
 * and the one-argument constructor starts the count at zero.
 */
namespace Ralvidor.Parameters
{
    using Ralvidor.CommonData;
    using System;
    using System.Xml.Serialization;

    public class ProcessingTypeValue
    {
        [XmlAttribute(AttributeName="Type")]
        public ProcessingType ProcType;
        [XmlAttribute(AttributeName="Count")]
        public int UseCount;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances when it reads
        /// XML.
        /// </summary>
        public ProcessingTypeValue()
        {
        }

        public ProcessingTypeValue(ProcessingType ProcType)
        {
            this.ProcType = ProcType;
            this.UseCount = 0;
        }
    }
}
