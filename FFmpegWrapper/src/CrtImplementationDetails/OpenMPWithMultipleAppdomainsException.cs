/*
 * Declares an exception type that has only a default constructor and the protected constructor
 * that serialization uses to rebuild an instance.
 */
namespace CrtImplementationDetails
{
using System;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Security;

[Serializable]
internal class OpenMPWithMultipleAppdomainsException : Exception
{
  protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
  {
  }

  public OpenMPWithMultipleAppdomainsException()
  {
  }
}
}
