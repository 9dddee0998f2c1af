/*
 * Base type for appearance settings. It stores a processing type and a view mode as XML attributes
 * and offers SetDefaults, Validate and Clone as virtual hooks. The XmlInclude list lets the
 * serializer write and read the four derived appearance types wherever this base type is declared.
 */
using Ralvidor.CommonData;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace Ralvidor.Parameters
{
    [XmlInclude(typeof(AppearanceParametersGraphics))]
    [XmlInclude(typeof(AppearanceParametersPlots))]
    [XmlInclude(typeof(AppearanceParametersTopos))]
    [XmlInclude(typeof(AppearanceParametersTables))]    
    [XmlType("AppearBase")]
    public class AppearanceParametersBase : ICloneable
    {
        [XmlAttribute(AttributeName = "ProcType")]
        public ProcessingType ProcType;

        [XmlAttribute(AttributeName = "Mode")]
        public Ralvidor.CommonData.GlobalProcessingViewMode ViewMode;

        public AppearanceParametersBase()
        {

        }

        public AppearanceParametersBase(ProcessingType ProcType, GlobalProcessingViewMode ViewMode)
        {
            this.ProcType = ProcType;
            this.ViewMode = ViewMode;
        }

        public virtual void SetDefaults()
        {

        }

        public virtual void Validate()
        {
            
        }

        /// <summary>
        /// MemberwiseClone copies the runtime type, so overrides can cast the result of
        /// base.Clone() to their own type.
        /// </summary>
        public virtual object Clone()
        {
            return (object)this.MemberwiseClone();
        }
    }
}
