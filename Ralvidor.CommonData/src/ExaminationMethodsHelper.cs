using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Examination methods by the names a command line gives them.
    /// </summary>
    public static class ExaminationMethodsHelper
    {
        /// <summary>
        /// The method named (case ignored) or numbered by the text; Unknown for any other text.
        /// </summary>
        public static ExaminationMethodId GetIdFromName(string name)
        {
            ExaminationMethodId id;
            if (Enum.TryParse(name, true, out id) && Enum.IsDefined(typeof(ExaminationMethodId), id))
                return id;
            return ExaminationMethodId.Unknown;
        }
    }
}
