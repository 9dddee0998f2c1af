using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using DomainComponents.Common;
using System.Xml.Linq;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Utils;
using TaldaNor.Common.Tools;

namespace TaldaNor.Module.Win.Controllers.Import {
    /// <summary>
    /// Helpers for reading header elements shaped like &lt;x ID= Name= Value=&gt; and for parsing
    /// the strings they hold.
    /// </summary>
    public class ImportUtils {
        #region Fields

        /// <summary>
        /// Tokens are compared after non-letters are removed, case-insensitively in the current
        /// culture; "M." becomes "m" and maps to Male.
        /// </summary>
        public static string[] male = new string[] { "м","му","муж","мужской","m","ma","male" };
        public static string[] female = new string[] { "ж","же","жен","женский","f","fe","female" };

        #endregion

        /// <summary>
        /// Пытается перобразовать строковый тип даты во внутренний .net DateTime
        /// </summary>
        /// <param name="DateTimeString"></param>
        /// <returns></returns>
        public static DateTime TryParseDateTime(string DateTimeString) {
            // Returns MinValue when parsing fails, because TryParse writes default(DateTime) to
            // its out value.
            DateTime result = DateTime.MinValue;

            DateTime.TryParse(DateTimeString,out result);
            return result;
        }
        /// <summary>
        /// Пытается преобразовать строку (из файла *.eeg (exb)) в перечислимый тип Gender.
        /// </summary>
        /// <param name="GenderString"></param>
        /// <returns></returns>
        public static Gender TryParseGender(string GenderString) {
            GenderString = RemoveNotLetterChars(GenderString);
            Gender gender = Gender.None;

            // Anything that matches neither list, including an empty string, gives Gender.None.
            if(male.Any(m => m.Equals(GenderString,StringComparison.CurrentCultureIgnoreCase))) {
                gender = Gender.Male;
            }
            else if(female.Any(m => m.Equals(GenderString,StringComparison.CurrentCultureIgnoreCase))) {
                gender = Gender.Female;
            }
            return gender;
        }
        
        /// <summary>
        /// Unlike the instance method, this version does not skip Hidden elements, and it throws
        /// when header is null.
        /// </summary>
        public static object GetDataSourceFromHeader(XElement header) {
           
            var queryHeaderData = header.Nodes().Select(e => {
                string id = string.Empty;
                string value = string.Empty;
                string name = string.Empty;
                XElement xElement = e as XElement;
                if(xElement != null) {
                    XAttribute attr = xElement.Attribute("ID");
                    if(attr != null) {
                        id = attr.Value;
                    }
                    XAttribute attr1 = xElement.Attribute("Name");
                    if(attr1 != null) {
                        name = attr1.Value;
                    }
                    XAttribute attr2 = xElement.Attribute("Value");
                    if(attr2 != null) {
                        value = attr2.Value;
                    }
                    if(!string.IsNullOrWhiteSpace(value)) {
                        if(!string.IsNullOrEmpty(name)) {
                            return new { Name = name, Value = value };
                        }
                        if(!string.IsNullOrEmpty(id)) {
                            return new { Name = id, Value = value };
                        }
                    }
                }
                return null;
            }).Where(data => data != null).ToList();
            return queryHeaderData;
        }
        
        /// <summary>
        /// Пытается получить значение атрибута "Value" по элемента с атрибутом "ID" соответствующим заданному аргументу "id".
        /// </summary>
        /// <param name="element"></param>
        /// <param name="id"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool TryToGetValueByID(XElement element, string id, out string value) {
            bool _res = false;
            value = string.Empty;
            try {
                // An element without an ID or Value attribute, or a non-element node, throws
                // inside the query; the method then returns false. A missing ID returns true with
                // a null value.
                value = (from e in element.Nodes().Cast<XElement>()
                         where e.Attribute("ID").Value == id
                         select e.Attribute("Value").Value).FirstOrDefault();
                _res = true;
            }
            catch (Exception) {
                _res = false;
            }
            return _res;
        }
        /// <summary>
        /// Возвращает значения атрибута "Value" по всем элементам, у которых атрибут "ID" соответствует аргументу "id".
        /// </summary>
        /// <param name="element"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetValuesByID(XElement element, string id) {
            IEnumerable<string> result = null;
            try {
                // The query is deferred, so this try/catch never sees its errors; they surface
                // when the caller enumerates, and null is returned only when element is null.
                result = from e in element.Elements()
                         where (string)e.Attribute("ID") == id
                         select e.Attribute("Value").Value.Trim();

            }
            catch(Exception ex) {
                Tracing.Tracer.LogError(ex);
            }
            return result;
        }
        /// <summary>
        /// Возвращает значения атрибута "Value" по элементу с атрибута "ID" соответствующим аргументу "id".
        /// </summary>
        /// <param name="element"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetValueByID(XElement element, string id) {
            string result = string.Empty;
            try {
                // Every error leads to an empty string, so callers cannot tell a missing ID from a
                // malformed header.
                result = (from e in element.Elements()
                          where (string)e.Attribute("ID") == id
                          select e.Attribute("Value").Value).FirstOrDefault();
                if(result != null)
                    result = result.Trim();
            }
            catch(Exception ex) {
                Tracing.Tracer.LogError(ex);
            }
            return result ?? string.Empty;
        }

        /// <summary>
        /// Возвращает значения атрибута "Value" по элементу с атрибута "Code" соответствующим аргументу "code".
        /// </summary>
        /// <param name="element"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetValueByIDCode(XElement element, string code){
            string result = string.Empty;
            try {
                result = (from e in element.Elements()
                          where (string)e.Attribute("Code") == code
                          select e.Attribute("Value").Value).FirstOrDefault();
                if(result != null)
                    result = result.Trim();
            }
            catch(Exception ex) {
                Tracing.Tracer.LogError(ex);
            }
            return result ?? string.Empty;
        }
        /// <summary>
        /// Concatenate date and time.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DateTime ConcatenateDateAndTime(string date, string time) {
            DateTime d;
            DateTime.TryParse(date, out d);
            DateTime t;
            DateTime.TryParse(time, out t);
            // Either string failing to parse counts as MinValue or midnight; for "2020-01-02" and
            // "10:30" the result is 2020-01-02 10:30.
            return (d + t.TimeOfDay);
        }
        /// <summary>
        /// Удаляет из строки все цифры и все символы, котороые не являются буквами.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string RemoveNotLetterChars(string input) {
            string result = string.Empty;
            if(!string.IsNullOrEmpty(input)) {
                // Digits are dropped by Char.IsLetter as well, so "m1" becomes "m".
                result = new string((input.Where(c => Char.IsLetter(c))).ToArray());
            }
            return result;
        }
        public static string GetEnumCaption(Enum value, Type type) {
           
            string caption = string.Empty;
            EnumDescriptor ed = new EnumDescriptor(type);
            caption = ed.GetCaption(value);
                
            return caption;
        }
        /// <summary>
        /// Throws ArgumentException if Gender ever has two names with the same value, since Add
        /// rejects duplicate keys.
        /// </summary>
        public static Dictionary<Gender,string> GetGenderDict() {
            Dictionary<Gender, string> gColl = new Dictionary<Gender, string>();
            // Gender names some values twice (Unknown, Мужской...): each value is listed once.
            foreach(object e in Enum.GetValues(typeof(Gender)).Cast<Gender>().Distinct()) {
                string caption = GetEnumCaption((Gender)e,typeof(Gender));
                gColl.Add((Gender)e, caption);
            }
            return gColl;
        }
    }
}
