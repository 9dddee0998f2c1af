/*
 * Supplies person logic: default values on construction, cleanup on save and a cached age string.
 * The age is computed from Birthday on load and recomputed before Birthday changes. Get_Age
 * returns that cache as the non-persistent Age property.
 */
using System;
using DevExpress.ExpressApp.DC;
using TaldaNor.Configuration;
using TaldaNor.Common.Tools;

namespace DomainComponents.Common
{
    [DomainLogic(typeof(IPerson))]
    public class PersonLogic
    {

        /// <summary>
        /// An instance field, so each logic instance keeps the age of its own person; it stays
        /// empty until OnLoaded or BeforeChange_Birthday runs.
        /// </summary>
        private string ageStr = "";

        /// <summary>
        /// Refreshed on each age calculation, so a long-running session uses the current date
        /// as "today" for ages.
        /// </summary>
        private static DateTime today = DateTime.Today;
        /// <summary>
        /// The lower bound for a valid birthday, 150 years before today; CalcAge recomputes it
        /// together with today.
        /// </summary>
        private static DateTime min = today.AddYears(-150);

        public static void AfterConstruction(IPerson person)
        {
            person.Gender = Gender.None;
            person.FirstName = string.Empty;
            person.MiddleName = string.Empty;
            person.LastName = string.Empty;
            person.MartialStatus = MartialStatus.None;
            person.JobTitle = string.Empty;
            // DateTime.MinValue stands for an unknown birthday; CalcAge rejects it, so Age stays
            // empty.
            person.Birthday = DateTime.MinValue;
            person.PlaceOfEmployment = string.Empty;
        }

        public void OnLoaded(IPerson person)
        {
            ageStr = CalcAge(person);
        }

        /// <summary>
        /// Trims the three name parts and resets a birthday that cannot be converted to an OLE
        /// Automation date. ToOADate throws OverflowException for such dates, and the caught
        /// exception triggers the reset to DateTime.MinValue.
        /// </summary>
        public static void OnSaving(IPerson person)
        {
            if (person != null)
            {
                string s = person.FirstName;
                if (!string.IsNullOrEmpty(s))
                {
                    person.FirstName = s.Trim();
                }
                s = person.LastName;
                if (!string.IsNullOrEmpty(s))
                {
                    person.LastName = s.Trim();
                }
                s = person.MiddleName;
                if (!string.IsNullOrEmpty(s))
                {
                    person.MiddleName = s.Trim();
                }
                DateTime dt = person.Birthday;
                try
                {
                    double dummy = dt.ToOADate();
                }
                catch (System.OverflowException)
                {
                    person.Birthday = DateTime.MinValue;
                }
            }
        }
        // will update age string on any observer reload
        // note that interface is not persistent and therefore will not be automatically updated on the GUI
        public string Get_Age(IPerson person)
        {
            return ageStr;
        }
        public static string CalcAge(IPerson person)
        {
            return CalcAge(person.Birthday);
        }
        /// <summary>
        /// Accepts birthdays strictly later than 150 years ago and no later than today; any other
        /// date, including a future one, gives an empty string. An accepted date is formatted with
        /// DateDiff using the user's age format settings.
        /// </summary>
        private static String CalcAge(DateTime dob)
        {
            String age = string.Empty;
            today = DateTime.Today;
            min = today.AddYears(-150);
            if (dob > min && dob <= today)
            {
                DateDiff dd = new DateDiff(today, dob);
                AgeFormatParameters par = Config.Data.UserSettings.AgeFormatPars;

                age = dd.ToAgeString(par);
            }
            return age;
        }
        /// <summary>
        /// Runs before the new value is stored, so the age is taken from the incoming dob and not
        /// from person.Birthday.
        /// </summary>
        public void BeforeChange_Birthday(IPerson person, DateTime dob)
        {
            ageStr = CalcAge(dob);
        }

    }
}
