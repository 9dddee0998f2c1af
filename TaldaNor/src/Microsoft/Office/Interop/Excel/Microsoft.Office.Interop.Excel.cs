// Stand-in declarations of Microsoft Excel's interop interfaces (Excel is a host program: declarations only, no COM here).
namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The base object returned by the <see cref="_Workbook.Worksheets"/>property. Provides access to all sheets in an Excel workbook.
    /// </summary>
    [ComImport, Guid("000208D7-0000-0000-C000-000000000046")]
    public interface Sheets : IEnumerable
    {
        /// <summary>
        /// Indexing passes Index to the default member as a VARIANT (UnmanagedType.Struct) and
        /// returns the sheet as a late-bound IDispatch. Member calls on the result are therefore
        /// resolved at run time, not checked by the compiler.
        /// </summary>
        [IndexerName("_Default")]
        dynamic this[[MarshalAs(UnmanagedType.Struct), In] object Index]
        {
            // DispId 0 is the COM DISPID_VALUE, the default member IDispatch calls when the object
            // itself is indexed.
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }

    /// <summary>
    /// A collection of all the Workbook objects currently open in the Microsoft Excel application.
    /// </summary>
    [ComImport, Guid("000208DB-0000-0000-C000-000000000046"), DefaultMember("_Default")]
    public interface Workbooks : IEnumerable
    {
        /// <summary>
        /// For an omitted optional object argument, C# passes Type.Missing, which reaches COM as an
        /// absent VARIANT. LCIDConversion(1) tells the runtime that the unmanaged method takes a
        /// locale ID at position 1, right after Template. The runtime fills that ID in, so callers
        /// never pass it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(181), LCIDConversion(1)]
        Workbook Add([Optional, MarshalAs(UnmanagedType.Struct), In] object Template);
        /// <summary>
        /// Only Filename is required, and it is marshaled as a BSTR; the other fourteen arguments
        /// are optional VARIANTs. The locale ID goes at position 15, after all fifteen declared
        /// parameters.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x783), LCIDConversion(15)]
        Workbook Open([In, MarshalAs(UnmanagedType.BStr)] string Filename, [Optional, MarshalAs(UnmanagedType.Struct), In] object UpdateLinks, [Optional, MarshalAs(UnmanagedType.Struct), In] object ReadOnly, [Optional, MarshalAs(UnmanagedType.Struct), In] object Format, [Optional, MarshalAs(UnmanagedType.Struct), In] object Password, [Optional, MarshalAs(UnmanagedType.Struct), In] object WriteResPassword, [Optional, MarshalAs(UnmanagedType.Struct), In] object IgnoreReadOnlyRecommended, [Optional, MarshalAs(UnmanagedType.Struct), In] object Origin, [Optional, MarshalAs(UnmanagedType.Struct), In] object Delimiter, [Optional, MarshalAs(UnmanagedType.Struct), In] object Editable, [Optional, MarshalAs(UnmanagedType.Struct), In] object Notify, [Optional, MarshalAs(UnmanagedType.Struct), In] object Converter, [Optional, MarshalAs(UnmanagedType.Struct), In] object AddToMru, [Optional, MarshalAs(UnmanagedType.Struct), In] object Local, [Optional, MarshalAs(UnmanagedType.Struct), In] object CorruptLoad);
    }

    /// <summary>
    /// Represents an open Microsoft Excel workbook.
    /// </summary>
    [ComImport, Guid("000208DA-0000-0000-C000-000000000046")]
    public interface _Workbook
    {
        /// <summary>
        /// This follows the same locale pattern: with three declared parameters, the
        /// runtime-supplied locale ID goes at position 3. Calling Close() with no arguments sends
        /// all three as missing VARIANTs.
        /// </summary>
        [DispId(0x115), LCIDConversion(3)]
        void Close([Optional, MarshalAs(UnmanagedType.Struct), In] object SaveChanges, [Optional, MarshalAs(UnmanagedType.Struct), In] object Filename, [Optional, MarshalAs(UnmanagedType.Struct), In] object RouteWorkbook);
        Sheets Worksheets
        {
            [DispId(0x1ee)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        /// <summary>
        /// AccessMode is the only typed parameter: an enum passed by value, not a VARIANT. When it
        /// is omitted, the compiler passes xlNoChange from DefaultParameterValue. The locale ID
        /// goes at position 12, after the twelve declared parameters.
        /// </summary>
        [DispId(0x785), LCIDConversion(12)]
        void SaveAs([Optional, MarshalAs(UnmanagedType.Struct), In] object Filename, [Optional, MarshalAs(UnmanagedType.Struct), In] object FileFormat, [Optional, MarshalAs(UnmanagedType.Struct), In] object Password, [Optional, MarshalAs(UnmanagedType.Struct), In] object WriteResPassword, [Optional, MarshalAs(UnmanagedType.Struct), In] object ReadOnlyRecommended, [Optional, MarshalAs(UnmanagedType.Struct), In] object CreateBackup, [Optional, In, DefaultParameterValue(XlSaveAsAccessMode.xlNoChange)] XlSaveAsAccessMode AccessMode, [Optional, MarshalAs(UnmanagedType.Struct), In] object ConflictResolution, [Optional, MarshalAs(UnmanagedType.Struct), In] object AddToMru, [Optional, MarshalAs(UnmanagedType.Struct), In] object TextCodepage, [Optional, MarshalAs(UnmanagedType.Struct), In] object TextVisualLayout, [Optional, MarshalAs(UnmanagedType.Struct), In] object Local);
    }

    /// <summary>
    /// Represents a cell, a row, a column or a selection of cells.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00020846-0000-0000-C000-000000000046")]
    public interface Range
    {
        /// <summary>
        /// Range is a dispinterface, so every member is reached through IDispatch by its DispId and
        /// declaration order does not matter. Cells returns another Range, which callers read
        /// through the two-argument default indexer.
        /// </summary>
        Range Cells
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0xee)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        Range Columns
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0xf1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        /// <summary>
        /// Count comes back as a plain int, unlike the VARIANT-typed members around it.
        /// </summary>
        int Count
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x76)]
            get;
        }
        /// <summary>
        /// RowIndex and ColumnIndex are optional VARIANTs on the DispId 0 default member. For
        /// example, cells[2, 3] reaches the cell in the second row and third column, counted from 1
        /// within the range.
        /// </summary>
        [IndexerName("_Default")]
        dynamic this[[Optional, MarshalAs(UnmanagedType.Struct), In] object RowIndex, [Optional, MarshalAs(UnmanagedType.Struct), In] object ColumnIndex]
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            // The setter shares DispId 0 with the getter and marshals the assigned value as a
            // VARIANT, so numbers and strings go through the same indexer.
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)]
            [param: Optional, MarshalAs(UnmanagedType.Struct), In]
            set;
        }
        /// <summary>
        /// This is the accessor form of a parameterized property, marked SpecialName.
        /// ListObject.Resize uses the same DispId number on its own interface without conflict,
        /// because dispatch IDs are scoped per interface.
        /// </summary>
        [DispId(0x100), MethodImpl(MethodImplOptions.PreserveSig), SpecialName][return: MarshalAs(UnmanagedType.Interface)]
        Range get_Resize([Optional, MarshalAs(UnmanagedType.Struct), In] object RowSize, [Optional, MarshalAs(UnmanagedType.Struct), In] object ColumnSize);
        Range Rows
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x102)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0xeb), MethodImpl(MethodImplOptions.PreserveSig)]
        object Select();
        /// <summary>
        /// get_Value and set_Value share DispId 6 as the get and put of one parameterized property.
        /// In both, the optional RangeValueDataType comes first.
        /// </summary>
        [DispId(6)][return: MarshalAs(UnmanagedType.Struct)][MethodImpl(MethodImplOptions.PreserveSig), SpecialName]
        object get_Value([Optional, MarshalAs(UnmanagedType.Struct), In] object RangeValueDataType);
        /// <summary>
        /// The new content is passed last, after the optional data type, which is the order a
        /// property put takes in the managed signature.
        /// </summary>
        [DispId(6), MethodImpl(MethodImplOptions.PreserveSig), SpecialName]
        void set_Value([Optional, MarshalAs(UnmanagedType.Struct), In] object RangeValueDataType, [Optional, MarshalAs(UnmanagedType.Struct), In] object value);
        /// <summary>
        /// The value of the range, read and written without a data type.
        /// </summary>
        dynamic Value { get; set; }
        /// <summary>
        /// get_Resize as callers index it: Resize[RowSize, ColumnSize].
        /// </summary>
        dynamic Resize { get; }
    }

    /// <summary>
    /// Represents the main Excel application. 
    /// </summary>
    [ComImport, DefaultMember("_Default"), Guid("000208D5-0000-0000-C000-000000000046")]
    public interface _Application
    {
        /// <summary>
        /// Add and Open on this collection return Workbook, which inherits _Workbook, so Close,
        /// SaveAs and Worksheets are called on their result.
        /// </summary>
        Workbooks Workbooks
        {
            [DispId(0x23c)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        /// <summary>
        /// LCIDConversion(0) puts the locale ID first in the unmanaged signature, ahead of the
        /// value being set; the runtime inserts it for both get and set.
        /// </summary>
        bool DisplayAlerts
        {
            [DispId(0x157), LCIDConversion(0)]
            get;
            [DispId(0x157), LCIDConversion(0)]
            [param: In]
            set;
        }
        [DispId(0x12e)]
        void Quit();
        bool Visible
        {
            [DispId(0x22e), LCIDConversion(0)]
            get;
            [DispId(0x22e), LCIDConversion(0)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// A collection of all the ListObject objects on a worksheet.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00024470-0000-0000-C000-000000000046")]
    public interface ListObjects
    {
        /// <summary>
        /// Unlike Sheets, this indexer returns a typed ListObject, so calls on a table are checked
        /// at compile time. Index is still passed as a VARIANT.
        /// </summary>
        [IndexerName("_Default")]
        ListObject this[[MarshalAs(UnmanagedType.Struct), In] object Index]
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// Represents a table
    /// </summary>
    [DefaultMember("_Default"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00024471-0000-0000-C000-000000000046")]
    public interface ListObject
    {
        /// <summary>
        /// The new extent is passed directly as a Range interface pointer, not a VARIANT. Such a
        /// range can be built from the table's Range through Range.Resize or get_Resize.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x100)]
        void Resize([In, MarshalAs(UnmanagedType.Interface)] Range Range);

        /// <summary>
        /// DataBodyRange covers the table's data rows, while Range covers the whole table. Both
        /// return Range, so Rows, Count and the indexer work on either.
        /// </summary>
        Range DataBodyRange
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x2c1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        Range Range
        {
            [MethodImpl(MethodImplOptions.PreserveSig), DispId(0xc5)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// How SaveAs changes the workbook's access.
    /// </summary>
    public enum XlSaveAsAccessMode
    {
        /// <summary>
        /// As the first member, xlNoChange takes the implicit value 0; SaveAs passes it as the
        /// default for AccessMode.
        /// </summary>
        xlNoChange,
    }

    /// <summary>
    /// File formats a workbook is saved in.
    /// </summary>
    public enum XlFileFormat
    {
        /// <summary>
        /// Values follow declaration order (xlExcel8 is 0, xlOpenXMLWorkbook is 1), so inserting or
        /// reordering members changes the number each name carries into SaveAs.
        /// </summary>
        xlExcel8,
        xlOpenXMLWorkbook,
    }

    /// <summary>
    /// Represents the main Excel application.
    /// </summary>
    [ComImport, Guid("5173c9af-d5ae-413d-b577-b35986f7d95e")]
    public interface Application : _Application
    {
    }

    /// <summary>
    /// Represents an open Microsoft Excel workbook.
    /// </summary>
    [ComImport, Guid("39392b14-196e-43b2-abb0-aaf9bd35baea")]
    public interface Workbook : _Workbook
    {
    }

    /// <summary>
    /// A sheet of a workbook.
    /// </summary>
    [ComImport, Guid("2abcc07a-3b09-4d13-b98d-35efc708d751")]
    public interface Worksheet
    {
        /// <summary>
        /// Casting the dynamic sheet from the Sheets indexer to Worksheet queries the COM object
        /// for this interface, so Name and ListObjects can then be read with compile-time checks.
        /// </summary>
        string Name { get; }
        ListObjects ListObjects { get; }
    }
}
