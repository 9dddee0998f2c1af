/*
 * Represents one electrode row for a UID-based grid editor: its name, spherical angles, group and
 * several flags that Browsable(false) hides from the property grid. IsDefault compares the row's
 * UIDs, use state, name and angles against DefaultElectrode. GetPublishLine renders the row as a
 * tab-separated RTF fragment.
 */
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using Ralvidor.CommonData;
using Ralvidor.Media;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
    #region ElectrodeGridObject

    class ElectrodeGridObject : GridEditor.UIDGridEditorObject
    {
        [Browsable(false)]
        public Electrode DefaultElectrode;

        public string Name { get; set; }
        public double Theta { get; set; }
        public double Phi { get; set; }
        public int GroupID { get; set; }

        /// <summary>
        /// A value of -1 in either angle marks the coordinates as unset, so both angles must differ
        /// from -1.
        /// </summary>
        [Browsable(false)]
        public bool CoordsValid { get { return (Phi != -1) && (Theta != -1); } }

        [Browsable(false)]
        public bool RoleChangeEnabled;

        [Browsable(false)]
        public bool RoleChangeByUserEnabled;

        [Browsable(false)]
        public int PrimaryNumericValue { get; set; }

        [Browsable(false)]
        public int PrimaryUnitedIndex { get; set; }

        [Browsable(false)]
        public int DeviceIndex { get; set; }

        [Browsable(false)]
        public bool HardwareReferent;

        [Browsable(false)]
        public bool ErrorDetected;

        /// <summary>
        /// True only when every compared field matches DefaultElectrode; if DefaultElectrode has
        /// null Coords, the result is always false.
        /// </summary>
        [Browsable(false)]
        public bool IsDefault
        {
            get
            {
                if (DefaultElectrode.PhysicalUID != PrimaryUID)
                    return false;

                if (DefaultElectrode.LogicalUID != SecondaryUID)
                    return false;

                // State is compared as an integer: 1 must pair with Using true and 0 with Using
                // false, so any other state value never matches.
                if ((int)DefaultElectrode.State != (Using ? 1 : 0))
                    return false;

                if (DefaultElectrode.Name != Name)
                    return false;

                if (DefaultElectrode.Coords != null)
                {
                    if (DefaultElectrode.Coords.Theta != Theta)
                        return false;

                    if (DefaultElectrode.Coords.Phi != Phi)
                        return false;

                }
                else
                    return false;

                return true;
            }
        }

        public override bool IsUsing()
        {
            return Using;
        }

        public override bool IsValid()
        {
            // A row is invalid if its SecondaryUID equals UID 999 or if an error has been flagged.
            return ((SecondaryUID != (UID)999) && (!ErrorDetected));
        }

        public ElectrodeGridObject()
        {
        }

        public override string GetPublishLine()
        {
            var builder = new StringBuilder();

            // RTF control words: \plain resets character formatting and \fs18 sets an 18
            // half-point (9-point) font.
            builder.Append(@"\plain\fs18 ");

            // An empty or null column prints as "-" so none of the three tab-separated columns is
            // blank, and the trailing tab closes the third column.
            if (!string.IsNullOrEmpty(PrimaryUIDName))
                builder.Append(PrimaryUIDName);
            else
                builder.Append("-");

            builder.Append("\t");

            if (!string.IsNullOrEmpty(SecondaryUIDName))
                builder.Append(SecondaryUIDName);
            else
                builder.Append("-");

            builder.Append("\t");

            if (!string.IsNullOrEmpty(Name))
                builder.Append(Name);
            else
                builder.Append("-");

            builder.Append("\t");

            return builder.ToString();
        }

        public override string ToString()
        {
            return Using.ToString() + " " + PrimaryUID + " " + SecondaryUID + " Name: " + (Name ?? "NULL") + " HRef: " + HardwareReferent.ToString() + " Group: " + GroupID.ToString();
        }

    }

    #endregion
}
