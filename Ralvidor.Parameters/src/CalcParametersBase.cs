/*
 * Base class for calculation parameter sets. SetDefaults and Validate do nothing,
 * SignificallyEqual always returns false, and Clone makes a memberwise copy that subclasses
 * extend.
 */
using System;
using System.Xml.Serialization;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{	
	public class CalcParametersBase : ICloneable
	{
		public virtual void SetDefaults() { }
		public virtual void Validate() { }
		public virtual Boolean SignificallyEqual(CalcParametersBase Params) { return false; }
		public virtual Object Clone()
		{
			CalcParametersBase R = (CalcParametersBase)MemberwiseClone();
			return R;
		}
	}
}
