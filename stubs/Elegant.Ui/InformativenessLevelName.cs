// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    /// <summary>An informativeness level, written "Elegant.Ui.TypeName:Value" (or given as the enum value).</summary>
    public struct InformativenessLevelName
    {
        private readonly string name;

        public InformativenessLevelName(string name)
        {
            this.name = name;
        }

        public static implicit operator InformativenessLevelName(string name)
        {
            return new InformativenessLevelName(name);
        }

        public static implicit operator InformativenessLevelName(GalleryInformativenessLevel level)
        {
            return new InformativenessLevelName(typeof(GalleryInformativenessLevel).FullName + ":" + level);
        }

        public static implicit operator string(InformativenessLevelName level)
        {
            return level.name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
