/*
 * Stores per-type numbering settings: the target business class plus expressions for requesting
 * numbers, generating codes and matching codes. GetNumerator finds the numerator for a class by
 * walking up its persistent base classes and falls back to the one registered for
 * ISerialDataObject. GetRegex and GetDevExpressRegex turn the stored match expression, which marks
 * the number with <number> tags, into a .NET pattern with a named group or into a pattern with the
 * tags removed.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using TaldaNor.Module.DC;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo.Metadata;
using System.Text.RegularExpressions;
using DevExpress.Persistent.Validation;
using System.Security.Permissions;

namespace TaldaNor.Module.BusinessObjects
{
    /// <summary>
    /// ParentTable mapping stores this class's fields in the base table instead of a separate one.
    /// </summary>
    [ImageName("Number")]
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class DBNumerator : BaseObject
    {
        public DBNumerator(Session session) : base(session) { }// constructor

        public string RefName
        {
            get
            {
                return GetPropertyValue<string>("RefName");
            }
            set
            {
                SetPropertyValue<string>("RefName", value);
            }
        }

        public string Name
        {
            get
            {
                return GetPropertyValue<string>("Name");
            }
            set
            {
                SetPropertyValue<string>("Name", value);
            }
        }

        public string Description
        {
            get
            {
                return GetPropertyValue<string>("Description");
            }
            set
            {
                SetPropertyValue<string>("Description", value);
            }
        }

        /// <summary>
        /// The Type value is stored as text through TypeToStringConverter, so the column needs
        /// unlimited size.
        /// </summary>
        [RuleRequiredField]
        [Size(SizeAttribute.Unlimited)]
        [ValueConverter(typeof(TypeToStringConverter))]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        public Type TargetType
        {
            get
            {
                return GetPropertyValue<Type>("TargetType");
            }
            set
            {
                SetPropertyValue<Type>("TargetType", value);
            }
        }

        /// <summary>
        /// The display text for the target class is its model caption when one exists, otherwise
        /// the short type name.
        /// </summary>
        public string Object
        {
            get
            {
                string result = CaptionHelper.GetClassCaption(TargetType.FullName);
                if (!String.IsNullOrEmpty(result)) return result;
                else return TargetType.Name;
            }
        }

        protected string hExpressionNumberRequest;
        [Size(SizeAttribute.Unlimited)]
        public string ExpressionNumberRequest
        {
            get
            {
                return hExpressionNumberRequest;
            }
            set
            {
                SetPropertyValue("ExpressionNumberRequest", ref hExpressionNumberRequest, value);
            }
        }

        protected string hExpressionCodeGeneration;
        [Size(SizeAttribute.Unlimited)]
        public string ExpressionCodeGeneration
        {
            get
            {
                return hExpressionCodeGeneration;
            }
            set
            {
                SetPropertyValue("ExpressionCodeGeneration", ref hExpressionCodeGeneration, value);
            }
        }

        protected string hExpressionRegex;
        [Size(SizeAttribute.Unlimited)]
        public string ExpressionRegexCode
        {
            get
            {
                return hExpressionRegex;
            }
            set
            {
                SetPropertyValue("ExpressionRegexCode", ref hExpressionRegex, value);
            }
        }

        /// <summary>
        /// New numerators start with empty expressions, so GetRegex and GetDevExpressRegex return
        /// their default digit patterns until an expression is entered.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            ExpressionNumberRequest = String.Empty;
            ExpressionCodeGeneration = String.Empty;
            hExpressionRegex = String.Empty;
        }
        /// <summary>
        /// Resolves the XPO class info for the type from the application's XPO dictionary and
        /// delegates to the XPClassInfo overload.
        /// </summary>
        public static DBNumerator GetNumerator(IObjectSpace os, DevExpress.ExpressApp.DC.ITypeInfo typeInfo, IDepartment department)
        {
            return GetNumerator(os, XpoTypesInfoHelper.GetXpoTypeInfoSource().XPDictionary.GetClassInfo(typeInfo.Type), department);
        }
        public static DBNumerator GetNumerator(IObjectSpace os, XPClassInfo classInfo, IDepartment department)
        {
            if (os == null)
            {
                throw new InvalidOperationException("Missing session!");
            }
            if (classInfo == null)
            {
                throw new InvalidOperationException("Missing class type!");
            }
            DBNumerator result = null;
            // Searches the class itself first, then each base class in turn, and stops at the
            // first match or at the first non-persistent class. A numerator defined for a base
            // class therefore also serves every derived class that has none of its own.
            while ((classInfo != null) && classInfo.IsPersistent && (result == null))
            {
                result = os.FindObject<DBNumerator>(CriteriaOperator.Parse("TargetType = ?", classInfo.ClassType, department));
                if (result == null)
                    result = os.FindObject<DBNumerator>(CriteriaOperator.Parse("TargetType = ?", classInfo.ClassType));
                classInfo = classInfo.BaseClass;
            }
            if (result == null)
            {
                // Used only when no class in the chain has a numerator; the result can still be
                // null if this one is also missing.
                result = os.FindObject<DBNumerator>(CriteriaOperator.Parse("TargetType = ?", typeof(ISerialDataObject)));
            }
            return result;
        }

        /// <summary>
        /// Returns the stored expression with every &lt;number&gt;, &lt;number:word&gt; and
        /// &lt;/number&gt; tag stripped. For example "AB-&lt;number&gt;\d{4}&lt;/number&gt;"
        /// becomes "AB-\d{4}". An absent expression yields any run of digits.
        /// </summary>
        public static string GetDevExpressRegex(DBNumerator numerator)
        {
            if (numerator == null ||
                numerator.ExpressionRegexCode == string.Empty ||
                numerator.ExpressionRegexCode == null)
                return @"\d*";

            string expRegCode = numerator.ExpressionRegexCode;
            Regex rg = new Regex(@"<number>|<number:\w*>|</number>");
            foreach (Match m in rg.Matches(numerator.ExpressionRegexCode))
            {
                // Replace removes every occurrence of the matched tag text, so repeated tags are
                // also handled when they recur.
                expRegCode=expRegCode.Replace(m.Value, String.Empty);
            }
            return expRegCode;
        }

        /// <summary>
        /// Turns the number tags into a named capture group. For example
        /// "AB-&lt;number&gt;\d{4}&lt;/number&gt;" becomes "AB-(?&lt;number&gt;\d{4})", so a match
        /// exposes the numeric part as Groups["number"]. An absent expression yields a group
        /// capturing any digits.
        /// </summary>
        public static string GetRegex(DBNumerator numerator)
        {
            if (numerator == null ||
                numerator.ExpressionRegexCode == null ||
                numerator.ExpressionRegexCode == string.Empty)
                return @"(?<number>\d*)";

            string result = numerator.ExpressionRegexCode;
            Regex rg = new Regex(@"<number[^>]*>");
            Match m = rg.Match(numerator.ExpressionRegexCode);
            // Only the first opening tag is matched, but Replace rewrites every identical copy of
            // it in the string.
            if (m.Success)
                result = result.Replace(m.Value, "(?" + m.Value);

            rg = new Regex(@"</number>");
            m = rg.Match(numerator.ExpressionRegexCode);
            if (m.Success)
                result = result.Replace(m.Value, @")");
            return result;
        }
    }
}
