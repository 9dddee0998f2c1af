/*
 * Numbering logic for ISerialDataObject. On construction an object gets a replication id, empty
 * codes, the current time, number 0, and the current employee and department. On the first save of
 * a new object a number comes from a shared sequence generator, a numerator is looked up, and the
 * registration and object codes are built from them. The generator is held in a static field and
 * accepted and disposed when the root object space commits. Helpers check codes against the
 * numerator's regular expression and look for duplicates.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.Xpo;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;
using Nostrum.Objects;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Model;
using System.Security.Cryptography;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;

namespace TaldaNor.Module.DC
{
    [DomainLogic(typeof(ISerialDataObject))]
    public class SerialDataObjectLogic
    {
        /// <summary>
        /// Shared by all objects saved before the next commit. GenerateSequence creates it lazily,
        /// and ObjectSpace_Committed accepts, disposes and clears it.
        /// </summary>
        static SequenceGenerator sequenceGenerator = null;

        public static string Get_ClassFullName(ISerialDataObject serialDataObject)
        {
            // Reports the runtime type's full name, which is the generated class rather than the
            // interface.
            return serialDataObject.GetType().FullName;
        }

        public static void AfterConstruction(ISerialDataObject serialDataObject, IObjectSpace os)
        {
            serialDataObject.ReplicationId = Guid.NewGuid();
            serialDataObject.ObjectCode = string.Empty;
            serialDataObject.RegCode = string.Empty;
            serialDataObject.RegDate = DateTime.Now;
            serialDataObject.Number = 0;

            // User and department are filled only when the current security user is an Employee;
            // otherwise both keep their defaults.
            SecuritySystemUser user = os.GetObjectByKey<SecuritySystemUser>(SecuritySystem.CurrentUserId);
            if (user != null)
            {
                Employee employee = user as Employee;
                if (employee != null)
                {
                    serialDataObject.User = employee;
                    serialDataObject.Department = employee.Department;
                }
            }
        }

        /// <summary>
        /// True only when another object has the same Numerator (or a null one), ObjectCode and
        /// NumeratorExpression. No match gives false, a single match that is this object gives
        /// false, and one other object or two or more matches give true.
        /// </summary>
        protected static bool DatabaseHasSuchObject(ISerialDataObject serialDataObject, IObjectSpace os)
        {
            CriteriaOperator criteria = CriteriaOperator.And(
                serialDataObject.Numerator == null ? new UnaryOperator(UnaryOperatorType.IsNull, "Numerator") : new BinaryOperator("Numerator", serialDataObject.Numerator),
                new BinaryOperator("ObjectCode", serialDataObject.ObjectCode),
                new BinaryOperator("NumeratorExpression", serialDataObject.NumeratorExpression)
            );
            IList<TaldaNor.Module.DC.ISerialDataObject> objects = os.GetObjects<TaldaNor.Module.DC.ISerialDataObject>(criteria);
            return objects.Count != 0 && ((objects.Count != 1) || (objects[0] != serialDataObject));
        }

        protected static bool CodeIsValid(IObjectSpace os, ITypeInfo typeInfo, IDepartment department, string code)
        {
            // Turns the XAF type info into the XPO class info and checks the code with the
            // overload below.
            return CodeIsValid(os, XpoTypesInfoHelper.GetXpoTypeInfoSource().XPDictionary.GetClassInfo(typeInfo.Type), department, code);
        }

        protected static bool CodeIsValid(IObjectSpace os, XPClassInfo classInfo, IDepartment department, string code)
        {
            DBNumerator numerator = DBNumerator.GetNumerator(os, classInfo, department);
            string devRegExp = DBNumerator.GetDevExpressRegex(numerator);
            // A numerator without a regular expression accepts any code.
            if (string.IsNullOrEmpty(devRegExp))
                return true;

            Regex rgx = new Regex(devRegExp);
            return rgx.IsMatch(code);
        }

        /// <summary>
        /// Reads the named group "number". For mask "^A-(?&lt;number&gt;\d+)$" and code "A-42" it
        /// returns 42. A failed match or a mask without that group gives an empty value, which
        /// fails TryParse and throws.
        /// </summary>
        protected static int GetNumberFromCode(string mask, string code)
        {
            Regex rgx = new Regex(mask);
            Match m = rgx.Match(code);
            string val = m.Groups[rgx.GroupNumberFromName("number")].Value;
            int number = 0;
            if (!int.TryParse(val, out number))
            {
                throw new Exception("Маска нумератора для объекта не содержит номера");
            }
            return number;
        }

        public static void OnSaving(ISerialDataObject SerialDataObject, IObjectSpace ObjectSpace)
        {
            CrateSerialObj(SerialDataObject, ObjectSpace);
        }

        static void CrateSerialObj(ISerialDataObject SerialDataObject, IObjectSpace ObjectSpace)
        {
            // Only new objects are numbered, so later saves never change an existing number or
            // code.
            if (ObjectSpace != null && ObjectSpace.IsNewObject(SerialDataObject))
            {
                SerialDataObject.Number = 0;

                // The number is set before the code is formatted, so the numerator's expression
                // can use the current Number.
                GenerateSequence(SerialDataObject, ObjectSpace);
                if (SerialDataObject.Numerator == null)
                {
                    SerialDataObject.Numerator = DBNumerator.GetNumerator(ObjectSpace, XafTypesInfo.Instance.FindTypeInfo(SerialDataObject.GetType()), SerialDataObject.Department);
                }

                // A RegCode that is already set is kept. Only an empty one is generated, either
                // from the numerator's expression (entries left empty drop their delimiter) or,
                // with no numerator, from the plain number.
                if (string.IsNullOrEmpty(SerialDataObject.RegCode))
                {
                    if (SerialDataObject.Numerator != null)
                    {
                        // Все по правилам генерируем код объекта...
                        string code = ObjectFormatter.Format(SerialDataObject.Numerator.ExpressionCodeGeneration, SerialDataObject, EmptyEntriesMode.RemoveDelimeterWhenEntryIsEmpty);
                        SerialDataObject.RegCode = code;
                    }
                    else
                    {
                        // ...иначе просто получаем номер
                        SerialDataObject.RegCode = SerialDataObject.Number.ToString(); // Regexp not found
                    }
                }

                // ObjectCode follows RegCode unless it was already filled.
                if (string.IsNullOrEmpty(SerialDataObject.ObjectCode))
                {
                    SerialDataObject.ObjectCode = SerialDataObject.RegCode;
                }
            }
        }

        static void GenerateSequence(ISerialDataObject SerialDataObject, IObjectSpace ObjectSpace)
        {
            // The UsedValues map is passed only when a generator is created; when one already
            // exists the new map goes unused.
            Dictionary<string, bool> UsedValues = new Dictionary<string, bool>();
            if (sequenceGenerator == null)
                sequenceGenerator = new SequenceGenerator(UsedValues);

            // The sequence is kept per type info, and the generator's result is cast to int.
            SerialDataObject.Number = (int)sequenceGenerator.GetNextSequence(XafTypesInfo.Instance.FindTypeInfo(SerialDataObject.GetType()));

            // A nested space hands its changes to its parent on commit, so only a root space's
            // Committed event accepts the sequence. Each new object saved in a root space adds one
            // more subscription.
            if (!(ObjectSpace is XPNestedObjectSpace))
                ObjectSpace.Committed += new EventHandler(ObjectSpace_Committed);
        }

        /// <summary>
        /// Every subscribed copy runs on commit. Only the first finds a generator to accept and
        /// dispose, and each copy removes one subscription, so all are gone after that commit.
        /// </summary>
        private static void ObjectSpace_Committed(object sender, EventArgs e)
        {
            if (sequenceGenerator != null)
            {
                sequenceGenerator.Accept();
                sequenceGenerator.Dispose();
                sequenceGenerator = null;
            }
            IObjectSpace ObjectSpace = sender as IObjectSpace;
            // A new delegate for the same static method compares equal to the subscribed one, so
            // this removes it.
            ObjectSpace.Committed -= new EventHandler(ObjectSpace_Committed);
        }
    }
}
