/*
 * Models examination parameters as key–value records: each value belongs to one examination and
 * refers to a key record carrying an id, name and description.
 */
using System;

using DevExpress.ExpressApp.DC;

namespace TaldaNor.Module.DC
{
    [DomainComponent]
	public interface IExaminationParameters
	{
		IExaminationParametersKey Key {get;set;}
		IExamination Examination {get;set;}
		String Value {get;set;}
	}

    [DomainComponent]
    public interface IExaminationParametersKey
	{
		int Id {get;set;}
		String Name {get;set;}
		String Description {get;set;}
	}
}
