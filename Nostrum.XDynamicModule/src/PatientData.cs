/*
 * Patient fields PatData carries to a plug-in, mostly as free text; Age stays a string beside DOB,
 * so nothing here keeps the two consistent.
 */
using System;

namespace Nostrum.XDynamicModule
{
    public class PatientData
    {
        public string ID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }

        public string FullName { get; set; }

        public string Gender { get; set; }

        /// <summary>
        /// Left unset, this holds DateTime.MinValue, since DateTime cannot be null.
        /// </summary>
        public DateTime DOB { get; set; }

        public string Address { get; set; }

        public string Phone { get; set; }

        public string Document { get; set; }

        public string JobTitle { get; set; }

        public string Age { get; set; }

        public string AgeFormat { get; set; }

        public string AgeFormatEx { get; set; }

        public DateTime TimeStart { get; set; }
    }
}
