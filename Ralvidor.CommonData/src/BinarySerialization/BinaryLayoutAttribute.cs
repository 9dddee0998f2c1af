using System;

namespace Ralvidor.CommonData.BinarySerialization
{
    /// <summary>A class read by BinarySerializer from a record of Size bytes (its members by BinaryField).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class BinaryLayoutAttribute : Attribute
    {
        public int Size { get; set; }
    }
}
