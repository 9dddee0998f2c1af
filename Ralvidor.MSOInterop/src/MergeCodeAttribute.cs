/*
 * Marks a property with the merge code under which CreateMergeDictionary stores its value in the
 * merge dictionary.
 */
namespace Ralvidor.MSOInterop
{
	using System;

	[AttributeUsage(AttributeTargets.Property)]
	public class MergeCodeAttribute : Attribute
	{
		public MergeCodeAttribute(string MergeCode)
		{
			this.mergeCode = MergeCode;
		}
		public string MergeCode 
		{
			get
			{
				return mergeCode;
			}
		}

		private string mergeCode = string.Empty;
	}
}
