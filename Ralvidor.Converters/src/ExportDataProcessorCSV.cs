using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using System.Linq;
using System.Globalization;


namespace Ralvidor.Converters
{
    public class ExportDataProcessorCSV: ExportDataProcessorText
    {

        /// <summary>
        /// Local Export Format parameters
        /// </summary>
        private ExportTypeParametersCSV LocalParams;

        public ExportDataProcessorCSV(string FileName, Session session, ExportTypeParametersBase ExportParameters, GARLARADocument Document)
            : base(FileName, session, ExportParameters, Document)
        {
            LocalParams = ActiveParams as ExportTypeParametersCSV;
            ValidateParameters();
        }

        /// <summary>
        /// Prepare variables to provide correct float->string implicit conversion
        /// </summary>
        private void ValidateParameters()
        {
            // A writable copy of the invariant culture: InvariantCulture itself is read-only, so
            // its decimal mark could not be changed.
            cultureInfo = new CultureInfo(CultureInfo.InvariantCulture.Name);
            if (!string.IsNullOrEmpty(LocalParams.DecimalSepatorOverride))
            {
                cultureInfo.NumberFormat.NumberDecimalSeparator = LocalParams.DecimalSepatorOverride;
            }
            else
            {
                cultureInfo.NumberFormat.NumberDecimalSeparator = ".";
            }

            if (!string.IsNullOrEmpty(LocalParams.Divider))
            {
                // Only the first character of the divider setting is used; "\t;" gives a tab
                // divider.
                Divider = LocalParams.Divider[0];
            }
            else
            {
                Divider = ';';
            }

            // check whether separators conflict with each other.
            // Decimal separator could be overridden
            // No checks for thousand separator conflicts because float->string conversion uses invariant culture
            if (cultureInfo.NumberFormat.NumberDecimalSeparator[0] == Divider)
            {
                // Comparing only the first character catches a clash such as divider ',' with
                // decimal mark ","; on a clash both settings are dropped, not just one, so numbers
                // never split a field.
                cultureInfo.NumberFormat.NumberDecimalSeparator = ".";
                Divider = ';';
            }

        }

        /// <summary>
        /// Surround input string with "" if required
        /// </summary>
        /// <param name="s"></param>
        /// <returns>Surrounded string or empty string if s == null</returns>
        protected override string GetValidatedString(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }
            // Embedded quote characters are doubled; the divider, quotes and line breaks trigger quoting.
            if (s.Contains(Divider) || s.Contains('"') || s.Contains('\n') || s.Contains('\r'))
            {
                // The culture argument has no placeholder and does not affect the output.
                return string.Format("\"{0}\"", s.Replace("\"", "\"\""), CultureInfo.InvariantCulture);
            }
            return (s);
        }
    }
}
