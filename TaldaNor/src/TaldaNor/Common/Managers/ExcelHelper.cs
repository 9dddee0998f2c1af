/*
 * Moves tabular data between a System.Data.DataTable and a named table (ListObject) on a named
 * worksheet in Excel through COM interop. ExportData copies a template workbook, writes the
 * DataTable's rows into the table and resizes it, then saves to the target path and either leaves
 * Excel open for the user or quits it. GetTableFromWorkbook opens an existing file, turns the
 * table's header row into columns and its other rows into cleaned string values, then closes the
 * workbook and quits. COM objects are kept in variables and released in nested finally blocks,
 * innermost first, so a failure at any depth still releases what was obtained. A missing sheet or
 * table is absorbed by a caught COMException rather than thrown.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;


namespace TaldaNor.Common.Managers {
    /// <summary>
    /// Holds only static members and keeps no state between calls.
    /// </summary>
    public class ExcelHelper {
        // Property is used to determine if Excel application is registered.
        public static bool IsActive {
            get {
                // GetTypeFromProgID returns null when the ProgID named by
                // DocumentManager.SpreadsheetApplicationClass is not registered. It only looks up
                // registration and creates no instance.
                return Type.GetTypeFromProgID(DocumentManager.SpreadsheetApplicationClass) != null;
            }
        }

        // Method Exports data to Excel
        public static void ExportData(string targetFileName, DataTable dt, string template, string sheetName, string tableName, bool showResult = true/*Indicates if output should be visible in Excel Application*/) {
            // Declared outside the try so the outer finally can tell whether an application was
            // obtained. It stays null if startup throws, and cleanup is then skipped.
            Microsoft.Office.Interop.Excel.Application myExcel = null;

            try {
                // An instance is created from the fixed class id, then quit and released at once.
                // If creation throws, myExcel is still null and the method leaves through the
                // outer finally with nothing to clean up. The application actually used comes from
                // DocumentManager.GetExcelApplication just after.
                myExcel = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                myExcel.Quit(); Marshal.FinalReleaseComObject(myExcel); myExcel = null;
                myExcel = DocumentManager.GetExcelApplication("");
                // Alerts and the window stay off while the workbook is built, so SaveAs below
                // replaces an existing target file without prompting.
                myExcel.DisplayAlerts = false;
                myExcel.Visible = false;

                Microsoft.Office.Interop.Excel.Workbook myWorkbook = null;
                Microsoft.Office.Interop.Excel.Workbooks myWorkbooks = null;

                try {
                    // Create new excel workbook.
                    myWorkbooks = myExcel.Workbooks;
                    // Add with a template path creates a new, unsaved workbook based on that file,
                    // so the template itself is not written.
                    myWorkbook = myWorkbooks.Add(template);

                    Microsoft.Office.Interop.Excel.Sheets mySheets = null;
                    Microsoft.Office.Interop.Excel.Worksheet myWorksheet = null;

                    try {
                        mySheets = myWorkbook.Worksheets;
                        // The Sheets indexer throws COMException for an unknown name. Swallowing
                        // it leaves myWorksheet null, which skips the table fill, but the workbook
                        // is still saved below.
                        try { myWorksheet = mySheets[sheetName]; } catch (COMException) { }

                        // Work with table.
                        if (myWorksheet != null && !String.IsNullOrEmpty(tableName)) {
                            // Only reached with both a sheet and a non-empty table name. Otherwise
                            // the template copy is saved unchanged.
                            Microsoft.Office.Interop.Excel.ListObjects myListObjects = null;
                            try {
                                myListObjects = myWorksheet.ListObjects;
                                Microsoft.Office.Interop.Excel.ListObject myListObject = null;

                                try {
                                    try {
                                        // An unknown table name throws COMException here, and the
                                        // handler after this try catches it, so the copy is saved
                                        // without data. That handler also catches COM failures
                                        // raised while writing cells or resizing, keeping what was
                                        // written up to that point.
                                        myListObject = myListObjects[tableName];

                                        Microsoft.Office.Interop.Excel.Range rngBody = null;
                                        Microsoft.Office.Interop.Excel.Range rngBodyCols = null;

                                        try {
                                            // DataBodyRange is the part of the table below its
                                            // header. When it is null, no data is written.
                                            rngBody = myListObject.DataBodyRange;
                                            rngBodyCols = rngBody != null ? rngBody.Columns : null;

                                            int dataRowCount = 0;
                                            // Data is written only when the DataTable has exactly
                                            // as many columns as the table body. A mismatch leaves
                                            // the table untouched, and the file is still saved.
                                            // Cells are placed by position, so DataTable column i
                                            // goes to table column i+1 whatever the names.
                                            if (rngBody != null && dt.Columns.Count == rngBodyCols.Count) {
                                                // Iterate through rows of DataTable
                                                for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++) {
                                                    // Determine Excel Row
                                                    var xlRowIndex = rowIndex + 1;

                                                    // Get datarow - one only
                                                    var dr = dt.Rows[rowIndex];

                                                    // Iterate through cells of DataTuple
                                                    for (int columnIndex = 0; columnIndex < dt.Columns.Count; columnIndex++) {
                                                        // Determine Excel Column
                                                        var xlColumnIndex = columnIndex + 1;

                                                        // Get cell content
                                                        Object cellContent = dr[columnIndex];

                                                        // Place value in Excel
                                                        Microsoft.Office.Interop.Excel.Range myRange = null;
                                                        try {
                                                            // The body range is indexed 1-based from its
                                                            // top-left cell, and row indexes past the current
                                                            // body reach the cells beneath it. For example,
                                                            // DataTable row 0, column 2 lands in body row 1,
                                                            // column 3.
                                                            myRange = rngBody[xlRowIndex, xlColumnIndex];
                                                            myRange.Value = cellContent;
                                                        }
                                                        finally {
                                                            ReleaseComObj(myRange);
                                                        }
                                                    }

                                                    // After the loop, dataRowCount equals dt.Rows.Count.
                                                    // An empty DataTable leaves it at 0 and skips the
                                                    // resize.
                                                    dataRowCount++;
                                                }

                                                // resize table if we inserted some rows
                                                if (dataRowCount > 0) {
                                                    Microsoft.Office.Interop.Excel.Range tableNewSize = null;
                                                    Microsoft.Office.Interop.Excel.Range rngData = null;

                                                    try {
                                                        rngData = myListObject.Range;
                                                        if (rngData != null) {
                                                            // The new size keeps the table's top-left corner and
                                                            // its column count, since Missing leaves columns
                                                            // unchanged. The height is set to one header row
                                                            // plus the data rows, so 3 data rows give a 4-row
                                                            // table range. A template table whose body had more
                                                            // rows than the DataTable shrinks to this size.
                                                            tableNewSize = rngData.Resize[dataRowCount + 1, System.Reflection.Missing.Value] as Microsoft.Office.Interop.Excel.Range;
                                                            if (tableNewSize != null) {
                                                                myListObject.Resize(tableNewSize);
                                                                tableNewSize.Select();
                                                            }
                                                        }
                                                    }
                                                    finally {
                                                        ReleaseComObj(rngData);
                                                        ReleaseComObj(tableNewSize);
                                                    }
                                                }
                                            }
                                        }
                                        finally {
                                            ReleaseComObj(rngBodyCols);
                                            ReleaseComObj(rngBody);
                                        }
                                    }
                                    catch (COMException) { }
                                }
                                finally {
                                    ReleaseComObj(myListObject);
                                }
                            }
                            finally {
                                 ReleaseComObj(myListObjects);
                            }
                        }

                        // Place file format.
                        Microsoft.Office.Interop.Excel.XlFileFormat fileFormat = Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbook;
                        // Only ".xls", in any letter case, selects the 97-2003 format. Any other
                        // extension is saved as Open XML.
                        string fileExt = Path.GetExtension(targetFileName);
                        // For example, "out.XLS" is saved in the 97-2003 format, while "out.csv"
                        // or a name with no extension still gets Open XML content.
                        if (String.Equals(fileExt, ".xls", StringComparison.OrdinalIgnoreCase))
                            fileFormat = Microsoft.Office.Interop.Excel.XlFileFormat.xlExcel8;

                        // Save modifications
                        myWorkbook.SaveAs(targetFileName,
                                          fileFormat,
                                          System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                                          System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                                          System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                    }
                    finally {
                        // Clean up - Place.
                        ReleaseComObj(myWorksheet);
                        ReleaseComObj(mySheets);
                    }
                }
                finally {
                    // Clean up - Place.
                    if (myWorkbook != null) {
                        // With showResult false, the saved workbook is closed without saving
                        // again. With showResult true it stays open for the user, even when SaveAs
                        // failed and the copy was never written.
                        if (!showResult/*Are we allowed to show results*/) myWorkbook.Close(false, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                        // This drops only the runtime wrapper. An open workbook stays in Excel
                        // when showResult is true.
                        Marshal.FinalReleaseComObject(myWorkbook); myWorkbook = null; // Release COM object by
                    }

                    ReleaseComObj(myWorkbooks);
                }
            }
            finally {
                // Clean up - Application
                if (myExcel != null) {
                    // Visible output hands the instance to the user instead of quitting it. Alerts
                    // are switched back on so later prompts appear normally.
                    if (showResult/*Are we allowed to show results*/) {
                        myExcel.DisplayAlerts = true; myExcel.Visible = true;
                    }
                    else myExcel.Quit();

                    Marshal.FinalReleaseComObject(myExcel); myExcel = null; // Release COM object by setting to null

                    // Forces a collection so runtime wrappers not released explicitly are cleaned
                    // up now rather than later.
                    GC.Collect();  // force final cleanup!
                }
            }
        }

        // Method returns sheet as System.Data.DataTable object.
        public static DataTable GetTableFromWorkbook(string bookName, string sheetName, string tableName) {
            // Stays null unless both the sheet and a named table are found, which includes
            // returning null when tableName is empty.
            DataTable dt = null;

            Microsoft.Office.Interop.Excel.Application myExcel = null;

            try {
                // Unlike ExportData, this uses the instance it creates from the fixed class id
                // directly, and quits it in the outer finally.
                myExcel = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                myExcel.DisplayAlerts = false;
                myExcel.Visible = false;

                Microsoft.Office.Interop.Excel.Workbook myWorkbook = null;
                Microsoft.Office.Interop.Excel.Workbooks myWorkbooks = null;

                try {
                    // Open existing workbook.
                    myWorkbooks = myExcel.Workbooks;

                    // Every optional Open argument is left as Missing, so Excel's defaults apply.
                    myWorkbook = myWorkbooks.Open(bookName,
                                                  System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                                                  System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                                                  System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);

                    Microsoft.Office.Interop.Excel.Sheets mySheets = null;
                    Microsoft.Office.Interop.Excel.Worksheet myWorksheet = null;
                    Microsoft.Office.Interop.Excel.Range myRange = null;

                    try {
                        mySheets = myWorkbook.Worksheets;
                        // An unknown sheet name throws COMException. It is swallowed, and the
                        // method then returns null.
                        try { myWorksheet = mySheets[sheetName]; } catch (COMException) { }

                        // Work with table if defined.
                        if (myWorksheet != null) {
                            if (!String.IsNullOrEmpty(tableName)) {
                                Microsoft.Office.Interop.Excel.ListObjects myListObjects = null;

                                try {
                                    myListObjects = myWorksheet.ListObjects;

                                    Microsoft.Office.Interop.Excel.ListObject myListObject = null;
                                    try {
                                        // A missing table throws and is swallowed, leaving
                                        // myListObject null. The table's Range is read in the
                                        // finally so the ListObject can be released right away.
                                        // myRange covers the header and body together and is
                                        // released only in the outer finally.
                                        try { myListObject = myListObjects[tableName]; } catch (COMException) { }
                                    }
                                    finally {
                                        if (myListObject != null) {
                                            myRange = myListObject.Range;
                                            ReleaseComObj(myListObject);
                                        }
                                    }
                                }
                                finally {
                                    ReleaseComObj(myListObjects);
                                }
                            }

                            // Read the table range if the table was found.
                            if (myRange != null) {
                                dt = new DataTable();
                                // The table name records the source as path and sheet name joined
                                // by ';', e.g. "book.xlsx;Sheet1".
                                var tableName2 = String.Join(";", bookName, myWorksheet.Name);
                                dt.TableName = tableName2;

                                // First row has headers.
                                var firstRow = 1;

                                // Iterate through the 1st entire row.
                                Microsoft.Office.Interop.Excel.Range rngColumns = null;
                                Microsoft.Office.Interop.Excel.Range rngCells = null;

                                try {
                                    rngColumns = myRange.Columns;
                                    rngCells = myRange.Cells;

                                    // One DataColumn is built per header cell that has a value.
                                    // Its ColumnName is the 1-based Excel column number as text,
                                    // and its Caption is the header text. A column with an empty
                                    // header cell gets no DataColumn, so DataColumn positions can
                                    // differ from Excel positions. For example, headers "Id",
                                    // empty, "Name" give columns "1" and "3" at indexes 0 and 1.
                                    for (int columnIndex = 1; columnIndex <= rngColumns.Count; columnIndex++) {
                                        Microsoft.Office.Interop.Excel.Range cell = null;
                                        try {
                                            cell = rngCells[firstRow, columnIndex];
                                            Object captionValue = cell.Value;
                                            string caption = captionValue != null ? captionValue.ToString() : null;

                                            // Check for empty caption
                                            if (caption != null) {
                                                var dcCaption = caption;
                                                var dcLabel = columnIndex.ToString();

                                                // A DataColumn created this way has type string,
                                                // which is why every value stored below is text.
                                                DataColumn dc = new DataColumn();
                                                dc.Caption = dcCaption;  // Column Caption (used to reference)
                                                dc.ColumnName = dcLabel; // Column Name
                                                dt.Columns.Add(dc);
                                            }
                                        }
                                        finally {
                                            ReleaseComObj(cell);
                                        }
                                    }
                                }
                                finally {
                                    ReleaseComObj(rngCells);
                                    ReleaseComObj(rngColumns);
                                }

                                // Go after the headers.
                                firstRow++;

                                // Read through entire sheet. Iterate through re rows.
                                Microsoft.Office.Interop.Excel.Range rngRows = null;

                                try {
                                    rngRows = myRange.Rows;
                                    // Walks the data rows from the second row of the table range
                                    // through its last row.
                                    while (firstRow <= rngRows.Count) {
                                        // First column is 1-based.
                                        DataRow dr = dt.NewRow();

                                        Microsoft.Office.Interop.Excel.Range rngColumns2 = null;
                                        Microsoft.Office.Interop.Excel.Range rngCells2 = null;

                                        try {
                                            // Columns and Cells are fetched again for each row and
                                            // released at the end of that row.
                                            rngColumns2 = myRange.Columns;
                                            rngCells2 = myRange.Cells;

                                            // Iterate through the row.
                                            for (int columnIndex = 1; columnIndex <= rngColumns2.Count; columnIndex++) {
                                                Microsoft.Office.Interop.Excel.Range cell = null;
                                                try {
                                                    cell = rngCells2[firstRow, columnIndex];

                                                    if (cell != null) {
                                                        // Excel column n maps to the DataColumn named "n".
                                                        // Cells in columns with no added DataColumn are
                                                        // dropped.
                                                        int dtColumnIndex = dt.Columns.IndexOf(columnIndex.ToString());

                                                        if (dtColumnIndex >= 0 && dtColumnIndex < dt.Columns.Count) {
                                                            Object o = cell.Value;
                                                            string tmp = "";
                                                            if (o != null) {
                                                                tmp = o.ToString();

                                                                // Remove control characters - until part where you not have break thru trim.
                                                                if (!String.IsNullOrWhiteSpace(tmp)) {
                                                                    // Each control character becomes a space, and any
                                                                    // run of whitespace shrinks to its first character.
                                                                    // For example, "a\t\tb  c" becomes "a b c", because
                                                                    // both tabs turn into spaces first.
                                                                    StringBuilder sb = new StringBuilder(tmp);
                                                                    var out_sb = new StringBuilder(tmp.Length);
                                                                    var whitespace = false; //< flag that marks whether we have whitespace or not

                                                                    for (int i = 0; i < sb.Length; i++) {
                                                                        Char c = sb[i];
                                                                        if (Char.IsControl(c))
                                                                            c = ' '; //< replace control character by ' '

                                                                        if (Char.IsWhiteSpace(c)) {
                                                                            // Collapse consecutive whitespace into one.
                                                                            if (whitespace)
                                                                                continue;

                                                                            whitespace = true;
                                                                        }
                                                                        else {
                                                                            whitespace = false;
                                                                        }
                                                                        out_sb.Append(c);
                                                                    }

                                                                    // Replace input...
                                                                    tmp = out_sb.ToString();
                                                                }

                                                                // Remove left
                                                                var tmp1 = tmp.TrimStart(' ');

                                                                // Remove right
                                                                var tmp2 = tmp1.TrimEnd(' ');

                                                                // Ensure ceiling is no more than 100
                                                                const int MaxLen = 100;
                                                                // Only spaces are trimmed. The result is then cut to
                                                                // its first 100 characters, so a 150-character cell
                                                                // keeps characters 0 to 99.
                                                                if (tmp2.Length > MaxLen) {
                                                                    tmp2 = tmp2.Substring(0, MaxLen);
                                                                }

                                                                // Now you can re-assign
                                                                tmp = tmp2;
                                                            }

                                                            // Now for new column - assign valid value only.
                                                            if (!String.IsNullOrWhiteSpace(tmp)) {
                                                                // Format value
                                                                if (dtColumnIndex == 2) {
                                                                    // The third DataColumn (index 2) is treated as a
                                                                    // date; this is not necessarily Excel column 3. Text
                                                                    // that parses under the current culture is rewritten
                                                                    // as a short date without the time, and text that
                                                                    // does not parse is kept as it is.
                                                                    DateTime dateCurrent = DateTime.MinValue;
                                                                    if (DateTime.TryParse(tmp, out dateCurrent)) {
                                                                        tmp = dateCurrent.ToShortDateString();
                                                                    }
                                                                }

                                                                // Only non-blank values are stored. Blank ones leave
                                                                // the field DBNull, which the empty-row check below
                                                                // relies on.
                                                                dr[dtColumnIndex] = tmp;
                                                            }
                                                        }
                                                    }
                                                }
                                                finally {
                                                    ReleaseComObj(cell);
                                                }
                                            }

                                            // Detect empty row.
                                            bool emptydr = true;
                                            // A row is added only if at least one field was set,
                                            // so rows of blank cells inside the table are dropped.
                                            // When dt has no columns, the flag stays true and no
                                            // rows are added at all.
                                            for (int i = 0; i < dt.Columns.Count; i++) {
                                                emptydr &= dr.IsNull(i);
                                            }

                                            if (!emptydr)
                                                dt.Rows.Add(dr);
                                        }
                                        finally {
                                            ReleaseComObj(rngCells2);
                                            ReleaseComObj(rngColumns2);
                                        }

                                        firstRow++;
                                    }
                                }
                                finally {
                                    ReleaseComObj(rngRows);
                                }
                            }
                        }
                    }
                    finally {
                        // myRange is released here rather than where it was read, because both the
                        // header pass and the data pass use it.
                        ReleaseComObj(myRange);
                        ReleaseComObj(myWorksheet);
                        ReleaseComObj(mySheets);
                    }
                }
                finally {
                    ReleaseComObj(myWorkbooks);

                    if (myWorkbook != null) {
                        // Closed with SaveChanges false, so reading never writes back to bookName.
                        myWorkbook.Close(false, Type.Missing, Type.Missing);
                        Marshal.FinalReleaseComObject(myWorkbook); myWorkbook = null;
                    }
                }
            }
            finally {
                // Clean up - Application
                if (myExcel != null) {
                    myExcel.Quit();
                    Marshal.FinalReleaseComObject(myExcel); myExcel = null; // Release COM object by setting to null
                }
            }

            return dt;
        }

        /// <summary>
        /// FinalReleaseComObject drops the runtime wrapper's references at once, so the object must
        /// not be used afterwards. Null is ignored. Clearing o changes only this parameter, not the
        /// caller's variable.
        /// </summary>
        static void ReleaseComObj(object o) {
            if (o != null) {
                Marshal.FinalReleaseComObject(o);
                o = null;
            }
        }
    }
}
