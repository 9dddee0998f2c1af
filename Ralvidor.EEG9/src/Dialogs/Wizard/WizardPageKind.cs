/*
 * A value type that names a wizard page by its page type and an optional index into data storage,
 * with equality over both fields. It also packs into a single int: the type's low byte sits in
 * bits 16–23 and the index in the low 16 bits, with 0xffff standing for -1. GetCode encodes and
 * the int constructor decodes.
 */
using System;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
    /// <summary>
    /// Defines the unique kind for each page
    /// </summary>
    public struct WizardPageKind
    {
        public WizardPageType PageType;
        /// <summary>
        /// Index of object in data storage. -1 if no link to object in storage
        /// </summary>
        public int DataIndex;

        public WizardPageKind(WizardPageType PageType, int DataIndex = -1)
        {
            this.PageType = PageType;
            this.DataIndex = DataIndex;
        }
        /// <summary>
        /// Example: a type whose value is 3 with DataIndex -1 encodes as 0x3FFFF, which decodes
        /// back to type 3 and index -1.
        /// </summary>
        public WizardPageKind(int Code)
        {
            //-1 in UInt32 is 0xffffffff. first byte is type, two other rest are index
            PageType = (WizardPageType)((byte)(Code >> 16));
            // Byte values not defined in WizardPageType fall back to Unknown.
            if (!Enum.IsDefined(typeof(WizardPageType), PageType))
            {
                PageType = WizardPageType.Unknown;
            }
            int Index = Code & 0xffff;
            if (Index == 0xffff)
            {
                DataIndex = -1;
            }
            else
            {
                DataIndex = Index;
            }
        }
        public int GetCode()
        {
            // Round-trips only for DataIndex -1 to 65534: 65535 decodes as -1, larger indices keep
            // only their low 16 bits, and type values above 255 lose their high bits.
            return ((byte)PageType << 16) | ((int)DataIndex & 0xffff);
        }
        public override string ToString()
        {
            return PageType.ToString() + " " + DataIndex.ToString();
        }

        /// <summary>
        /// These presets carry DataIndex -1.
        /// </summary>
        static public WizardPageKind Default { get { return new WizardPageKind(WizardPageType.Default); } }
        static public WizardPageKind Unknown { get { return new WizardPageKind(WizardPageType.Unknown); } }
        static public WizardPageKind Quit { get { return new WizardPageKind(WizardPageType.Quit); } }
        static public bool TheSameAs(WizardPageKind kind1, WizardPageKind kind2)
        {
            return ((kind1.PageType == kind2.PageType) && (kind1.DataIndex == kind2.DataIndex));
        }
        static public bool operator ==(WizardPageKind kind1, WizardPageKind kind2)
        {
            return TheSameAs(kind1, kind2);
        }
        static public bool operator !=(WizardPageKind kind1, WizardPageKind kind2)
        {
            return !TheSameAs(kind1, kind2);
        }

        public override bool Equals(object obj)
        {
            // obj is unboxed directly, so it must hold a WizardPageKind.
            return TheSameAs(this, (WizardPageKind)obj);
        }

        public override int GetHashCode()
        {
            // Hashes PageType alone, so kinds that differ only by DataIndex share a hash, which
            // still agrees with equality.
            return PageType.GetHashCode();
        }

    }
}
