using System;

namespace Ralvidor.CommonData.BinarySerialization
{
    /// <summary>A zero-terminated string in MaxLength bytes; not Nullable: an empty one reads as "" rather than null.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BinaryStringAttribute : Attribute
    {
        public int MaxLength { get; set; }
        public bool Nullable { get; set; }
    }
}
