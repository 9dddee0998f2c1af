using System;

namespace Ralvidor.CommonData.BinarySerialization
{
    /// <summary>An array of Length elements stored one after the other.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BinaryArrayAttribute : Attribute
    {
        public int Length { get; set; }
    }
}
