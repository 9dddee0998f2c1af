/*
 * Converts between patients and DataTable rows that share one seven-column layout: ID, FullName,
 * Birthday, JobTitle, Address, Comment, PlaceOfEmployment. CreatePatsTable builds that layout and
 * fills one row per patient through CreateRowFromPatientData. CreatePatientFromDataRow reads a row
 * back in the same order and splits the full name into last, first and middle names. It then
 * creates a new patient in the given object space. Both row methods index cells by position, not
 * by column name, so the column order is the contract between them. IsActive requires both the
 * template file and an active ExcelHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using TaldaNor.Common.Managers;
using TaldaNor.Module.DC;
using DevExpress.ExpressApp.Security;
using TaldaNor.Module.BusinessObjects;

namespace TaldaNor.Module.Controllers
{
    class PatientImportHelper
    {
        public static readonly string PatientsTemplateFile = Path.Combine(TaldaNor.Configuration.Config.TemplatesPath, "PatientsTemplate.xls");
        public const string ExcelSheetName = "Список сотрудников";
        public const string ExcelTableName = "Сотрудники";

        public static bool IsActive
        {
            get { return File.Exists(PatientsTemplateFile) && ExcelHelper.IsActive; }
        }

        public static DataTable CreatePatsTable(string tableName, IEnumerable<IPatient> patients)
        {
            DataTable res = new DataTable(tableName);

            // Positions 0 to 6 here are the indexes both row methods use. Reordering this array
            // silently shifts every field.
            string[] cols = new string[]
            {
                "ID", "FullName", "Birthday", "JobTitle", "Address", "Comment", "PlaceOfEmployment",
            };
            foreach (string col in cols)
            {
                res.Columns.Add(new DataColumn(col));
            }

            foreach (IPatient pat in patients)
            {
                DataRow row = CreateRowFromPatientData(res, pat);
                // A null row comes back only for a null patient, so null entries in the sequence
                // are skipped.
                if (row != null)
                {
                    res.Rows.Add(row);
                }
            }
            return res;
        }

        public static DataRow CreateRowFromPatientData(DataTable dt, IPatient patient)
        {
            DataRow res = null;
            // Tables with fewer than seven columns get no row, and the method returns null.
            if (patient != null && dt != null && dt.Columns.Count > 6)
            {
                res = dt.NewRow();

                // The ID is the table's row count plus one. CreatePatsTable adds each row before
                // building the next, so IDs run 1, 2, 3 and so on.
                res[0] = dt.Rows.Count + 1; // Id
                res[1] = patient.FullName;  // FullName

                string bs = "";
                DateTime bd = patient.Birthday;
                // Boundary dates count as unset and export as an empty string. The "/" in the
                // format becomes the current culture's date separator, so 5 March 1980 gives
                // "05/03/1980" with that separator.
                if (bd > DateTime.MinValue && bd < DateTime.MaxValue)
                {
                    bs = bd.ToString("dd/MM/yyyy");
                }
                res[2] = bs; // Birthday

                res[3] = patient.JobTitle; // JobTitle
                res[4] = patient.Address; // Address
                res[5] = patient.Comment; // Comment
                res[6] = patient.PlaceOfEmployment; // PlaceOfEmployment
            }
            return res;
        }

        public static IPatient CreatePatientFromDataRow(IObjectSpace objectSpace, DataRow row)
        {
            IPatient patient = null;
            if (row != null)
            {
                object[] cells = row.ItemArray;
                if (cells != null && cells.Length > 6)
                {
                    string id = "", fn = "", ln = "", mn = "", jt = "", addr = "", cmt = "", poe = "";
                    DateTime bd = DateTime.MinValue;

                    object obj = row[0];
                    // An empty cell holding DBNull passes the null check and converts to an empty
                    // string.
                    if (obj != null) id = obj.ToString();

                    obj = row[1];
                    if (obj != null)
                    {
                        string sfnln = obj.ToString();
                        // Only spaces are trimmed here, so tabs or other whitespace stay part of
                        // the name.
                        string str2 = sfnln.TrimStart(new char[] { ' ' });
                        sfnln = str2.TrimEnd(new char[] { ' ' });
                        // Repeated spaces produce no empty parts.
                        string[] parts = sfnln.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts != null)
                        {
                            // With three or more words, the first is the last name, the second the
                            // first name, and the rest form the middle name. For example, "A B C
                            // D" gives ln "A", fn "B", mn "C D".
                            if (parts.Length > 2)
                            {
                                ln = parts[0];
                                fn = parts[1];
                                for (int i = 2; i < parts.Length; i++)
                                {
                                    mn += parts[i] + " ";
                                }
                                mn = mn.TrimEnd(new char[] { ' ' });
                            }
                            else if (parts.Length > 1)
                            {
                                ln = parts[0];
                                fn = parts[1];
                            }
                            else
                            {
                                // A single word becomes the last name. A blank cell gives zero
                                // parts and also ends up here, leaving ln empty.
                                ln = sfnln;
                            }
                        }
                    }

                    obj = row[2];
                    if (obj != null)
                    {
                        string sbd = obj.ToString();
                        // TryParse uses the current culture. On failure it sets bd to MinValue,
                        // which the rest of the method treats as no birthday.
                        DateTime.TryParse(sbd, out bd);
                    }

                    obj = row[3];
                    if (obj != null) jt = obj.ToString();

                    obj = row[4];
                    if (obj != null) addr = obj.ToString();

                    obj = row[5];
                    if (obj != null) cmt = obj.ToString();

                    obj = row[6];
                    if (obj != null) poe = obj.ToString();

                    // A row with every field blank returns null, so empty spreadsheet lines create
                    // no patient. The id is used only for this check and is never stored.
                    if (string.IsNullOrWhiteSpace(id) && string.IsNullOrWhiteSpace(fn) && string.IsNullOrWhiteSpace(ln)
                        && string.IsNullOrWhiteSpace(mn) && bd == DateTime.MinValue && string.IsNullOrWhiteSpace(jt)
                        && string.IsNullOrWhiteSpace(addr) && string.IsNullOrWhiteSpace(poe) && string.IsNullOrWhiteSpace(cmt))
                    {
                        return null;
                    }

                    // The object is created in objectSpace only after the blank check passes.
                    patient = objectSpace.CreateObject<IPatient>();
                    patient.LastName = ln;
                    patient.FirstName = fn;
                    patient.MiddleName = mn;
                    patient.Birthday = bd;
                    patient.JobTitle = jt;
                    patient.PlaceOfEmployment = poe;
                    patient.Address = addr;
                    patient.Comment = cmt;
                }
            }
            return patient;
        }
    }
}
