/*
 * Converts between bytes and objects. Structures go through marshalling: ReadStruct collects
 * exactly the marshalled size of T and has Marshal.PtrToStructure build T from the pinned bytes,
 * and WriteStruct does the reverse. ReadClass reads a whole record of a BinaryLayout's Size, then
 * decodes each BinaryField member at its offset through ReadMember and ReadValue; a class without
 * BinaryLayout falls back to ReadStruct. ReadClasses and WriteStructs go through the records back
 * to back on one stream, so each call starts where the last one ended.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Ralvidor.CommonData.BinarySerialization
{
    /// <summary>
    /// Reads and writes structures (and sequential classes) byte for byte as their marshalled layout.
    /// </summary>
    public static class BinarySerializer
    {
        public static T ReadStruct<T>(Stream stream)
        {
            // The buffer holds the marshalled size of T, which can differ from its managed size.
            byte[] buffer = new byte[Marshal.SizeOf(typeof(T))];
            int read = 0;
            // Stream.Read may return fewer bytes than asked, so the loop reads until the buffer is
            // full; a return of 0 means the stream ended, and a short record throws rather than
            // yielding a partly filled T.
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return ReadStruct<T>(buffer, 0);
        }

        public static T ReadStruct<T>(byte[] buffer, int position)
        {
            int size = Marshal.SizeOf(typeof(T));
            // Example: a 16-byte T at position 30 of a 40-byte buffer needs bytes up to 46, so it
            // throws.
            if (position < 0 || position + size > buffer.Length)
                throw new EndOfStreamException();
            // Pinning stops the garbage collector from moving the array while its address is in
            // use; the finally frees the handle even when PtrToStructure throws.
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject() + position, typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Reads one T: a class with a BinaryLayout is read from a record of its Size, each member
        /// with a BinaryField from its Offset; any other as its marshalled layout.
        /// </summary>
        public static T ReadClass<T>(Stream stream) where T : class
        {
            BinaryLayoutAttribute layout = (BinaryLayoutAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(BinaryLayoutAttribute));
            if (layout == null)
                return ReadStruct<T>(stream);
            // The whole record is read before any member is decoded. Bytes that no BinaryField
            // covers are consumed and ignored, so the stream always advances by Size.
            byte[] record = new byte[layout.Size];
            int read = 0;
            while (read < record.Length)
            {
                int n = stream.Read(record, read, record.Length - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            // Passing true also accepts a non-public parameterless constructor.
            T result = (T)Activator.CreateInstance(typeof(T), true);
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Only members with BinaryField are set, each on its own, so their order does not
            // matter and two members may read the same bytes.
            foreach (MemberInfo member in typeof(T).GetMembers(all))
            {
                BinaryFieldAttribute field = (BinaryFieldAttribute)Attribute.GetCustomAttribute(member, typeof(BinaryFieldAttribute));
                if (field == null)
                    continue;
                FieldInfo fi = member as FieldInfo;
                PropertyInfo pi = member as PropertyInfo;
                // BinaryField is allowed only on fields and properties, so a member that is not a
                // field is a property here.
                Type type = fi != null ? fi.FieldType : pi.PropertyType;
                object value = ReadMember(record, field.Offset, type, member);
                if (fi != null)
                    fi.SetValue(result, value);
                else
                    pi.SetValue(result, value, null);
            }
            return result;
        }

        private static object ReadMember(byte[] record, int offset, Type type, MemberInfo member)
        {
            BinaryStringAttribute str = (BinaryStringAttribute)Attribute.GetCustomAttribute(member, typeof(BinaryStringAttribute));
            BinaryArrayAttribute array = (BinaryArrayAttribute)Attribute.GetCustomAttribute(member, typeof(BinaryArrayAttribute));
            if (type.IsArray && array != null)
            {
                Type element = type.GetElementType();
                // The stride is MaxLength for strings and the marshalled element size otherwise.
                // For example, an int array of Length 4 at offset 8 reads offsets 8, 12, 16 and
                // 20.
                int size = element == typeof(string) ? str.MaxLength : Marshal.SizeOf(element);
                Array result = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(ReadValue(record, offset + i * size, element, str), i);
                return result;
            }
            return ReadValue(record, offset, type, str);
        }

        private static object ReadValue(byte[] record, int offset, Type type, BinaryStringAttribute str)
        {
            if (type == typeof(string))
            {
                int end = offset;
                // Reading stops at the first zero byte or after MaxLength bytes. With MaxLength 8,
                // the bytes 'A', 'B', 0 give "AB".
                while (end < offset + str.MaxLength && record[end] != 0)
                    end++;
                if (end == offset)
                    return str.Nullable ? null : "";
                // Encoding.Default is used, so the text depends on the platform's default
                // encoding.
                return Encoding.Default.GetString(record, offset, end - offset);
            }
            // Multi-byte numbers are read by BitConverter in the machine's byte order.
            if (type == typeof(byte)) return record[offset];
            if (type == typeof(sbyte)) return (sbyte)record[offset];
            if (type == typeof(short)) return BitConverter.ToInt16(record, offset);
            if (type == typeof(ushort)) return BitConverter.ToUInt16(record, offset);
            if (type == typeof(int)) return BitConverter.ToInt32(record, offset);
            if (type == typeof(uint)) return BitConverter.ToUInt32(record, offset);
            if (type == typeof(long)) return BitConverter.ToInt64(record, offset);
            if (type == typeof(float)) return BitConverter.ToSingle(record, offset);
            if (type == typeof(double)) return BitConverter.ToDouble(record, offset);
            // Any other type, such as bool, char, ulong or a nested class, throws
            // NotSupportedException.
            throw new NotSupportedException(type.FullName);
        }

        public static T[] ReadClasses<T>(Stream stream, int count) where T : class
        {
            // A count of zero gives an empty array.
            T[] result = new T[count];
            for (int i = 0; i < count; i++)
                result[i] = ReadClass<T>(stream);
            return result;
        }

        // The value comes by reference: Mono cannot pass a struct of 32 KB (a WinEEG header extension) by value.
        public static void WriteStruct<T>(Stream stream, in T value)
        {
            byte[] buffer = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                // false is passed because the buffer is new and has no earlier contents to
                // release.
                Marshal.StructureToPtr((object)value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            stream.Write(buffer, 0, buffer.Length);
        }

        public static void WriteStructs<T>(Stream stream, T[] values)
        {
            // Each value goes through WriteStruct, so the records follow one another with nothing
            // between them.
            foreach (T value in values)
                WriteStruct(stream, value);
        }
    }
}
