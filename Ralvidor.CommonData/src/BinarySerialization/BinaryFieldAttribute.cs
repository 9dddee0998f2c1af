using System;

namespace Ralvidor.CommonData.BinarySerialization
{
    /// <summary>A field or property read from the byte at Offset of its class's record.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BinaryFieldAttribute : Attribute
    {
        public int Offset { get; set; }
    }
}
