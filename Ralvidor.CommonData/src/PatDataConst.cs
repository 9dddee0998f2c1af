using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// What the codes of the patient fields mean: which are the program's own service fields, and
    /// the title each standard field is shown under.
    /// </summary>
    public static class PatDataConst
    {
        /// <summary>
        /// The service fields (the examination's GUID, formats, paths, the process) start at the
        /// GUID's code; the user neither sees nor edits them.
        /// </summary>
        public static bool IsServiceID(uint IDCode)
        {
            return IDCode >= (uint)PatInfoIDEx.Guid;
        }

        /// <summary>
        /// The title of a standard field: its name in the field lists, words split at their
        /// capitals ("BirthDate" gives "Birth Date"); an unknown code gives its number.
        /// </summary>
        public static string GetStardardPatientInfoName(uint IDCode, ExternalApplicationMode Mode)
        {
            string name = Enum.GetName(typeof(PatInfoID), IDCode) ?? Enum.GetName(typeof(PatInfoIDEx), IDCode);
            if (name == null)
                return "0x" + IDCode.ToString("X4");
            System.Text.StringBuilder title = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1]))
                    title.Append(' ');
                title.Append(name[i] == '_' ? ' ' : name[i]);
            }
            return title.ToString();
        }
    }
}
