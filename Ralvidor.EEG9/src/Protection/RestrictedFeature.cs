/*
 * Wraps code from a dynamically loaded assembly behind an enable flag. Update creates the named
 * type and calls its Check method. Depending on the parsed CheckResult, it reads key and deadline
 * details and binds the Execute method. ExecuteRestrictedCode calls Execute only while the feature
 * is enabled. All state is read and written under one lock, and exceptions from the loaded code
 * are swallowed.
 */
using System;
using System.Reflection;

namespace Ralvidor.EEG9.Protection
{
	internal class RestrictedFeature
	{
		bool isEnabled = false;
		
		const string ExecuteMethodName = "Execute";
		const string CheckMethodName = "Check";
		
		object SyncAcces = new object();
		
		CheckResult last_check_result;
		
		bool is_initiated_by_HKey;
		bool is_time_restricted;
		
		DateTime deadline;
		TimeSpan to_deadline;
		
		object RestrictedCodeProcessor;
		
		MethodInfo ExecutionMethod;
		
		string TypeName;
		
		public RestrictedFeature(string typeName = null)
		{
			this.TypeName = typeName;
		}
		
		public bool IsEnabled
		{
			get
			{
				lock(this.SyncAcces)
				{
					// Enabled needs an instance, a bound Execute method and a successful check,
					// all at once.
					return (this.RestrictedCodeProcessor != null && 
					        null != this.ExecutionMethod &&
					        this.isEnabled);
				}
			}
		}
		
		public void ExecuteRestrictedCode(params object[] args)
		{
			lock(this.SyncAcces)
			{
				try
				{
					if(this.IsEnabled)
					{
						// The params array goes in as Execute's single argument, so the loaded
						// method takes one object array.
						this.ExecutionMethod.Invoke(this.RestrictedCodeProcessor, new object[] { args });
					}
				}
				catch(Exception)
				{
				}
			}
		}
		
		public void Update(Assembly codeAssembly, params object[] initParam)
		{
			lock(this.SyncAcces)
			{
				try
				{
					// Each Update clears the flag first; a null assembly or missing type name
					// leaves the result IMPOSSIBLE.
					this.isEnabled = false;
				
					last_check_result = CheckResult.IMPOSSIBLE;
			
					if(null != codeAssembly &&
					   this.TypeName != null)
					{
						this.isEnabled = false;
						// A type without a Check method leaves the result NONE.
						last_check_result = CheckResult.NONE;
					
						Type RestricedCodeType = codeAssembly.GetType(this.TypeName);
						this.RestrictedCodeProcessor = Activator.CreateInstance(RestricedCodeType);
				
						MethodInfo CheckMehod = RestricedCodeType.GetMethod(RestrictedFeature.CheckMethodName);
				
						if(null != CheckMehod)
						{
							object resultObject = CheckMehod.Invoke(this.RestrictedCodeProcessor, new object[]{ initParam });
							
							// The returned object is matched by its ToString text, e.g. a value
							// printing as SUCCESS parses to CheckResult.SUCCESS.
							if(Enum.TryParse<CheckResult>(resultObject.ToString(), out this.last_check_result))
							{
								// DEADLINE_OVERRUN still reads the key and deadline details, but
								// only SUCCESS binds Execute and enables the feature.
								if(this.last_check_result == CheckResult.DEADLINE_OVERRUN || 
								   this.last_check_result == CheckResult.SUCCESS)
								{
									MethodInfo IsInitiatedByHKeyMethod = RestricedCodeType.GetMethod("IsInitiatedByHKey");
									
									if(null != IsInitiatedByHKeyMethod)
									{
										this.is_initiated_by_HKey = (bool)IsInitiatedByHKeyMethod.Invoke(this.RestrictedCodeProcessor, null);
									}
									
									MethodInfo IsTimeRestrictedMethod = RestricedCodeType.GetMethod("IsTimeRestricted");
									
									if(null != IsTimeRestrictedMethod)
									{
										this.is_time_restricted = (bool)IsTimeRestrictedMethod.Invoke(this.RestrictedCodeProcessor, null);
									}
									
									MethodInfo GetDeadlineMethod = RestricedCodeType.GetMethod("GetDeadline");
							
									if(null != GetDeadlineMethod)
									{
										this.deadline = (DateTime)GetDeadlineMethod.Invoke(this.RestrictedCodeProcessor, null);
									}
							
									MethodInfo GetToDeadlineMethod = RestricedCodeType.GetMethod("GetToDeadline");
							
									if(null != GetToDeadlineMethod)
									{
										this.to_deadline = (TimeSpan)GetToDeadlineMethod.Invoke(this.RestrictedCodeProcessor, null);
									}
								}
						
								if(this.last_check_result == CheckResult.SUCCESS)
								{
									this.ExecutionMethod = RestricedCodeType.GetMethod(RestrictedFeature.ExecuteMethodName);
							
									if(this.ExecutionMethod != null)
									{
										this.isEnabled = true;
									}	
								}
							}
						}
					}
				}
				catch(Exception)
				{
					// Any exception, from reflection or from the loaded code, leaves the feature
					// disabled and records EXCEPTION_THROWED.
					last_check_result = CheckResult.EXCEPTION_THROWED;
				}
			}
		}
		
		public CheckResult LastCheckResult
		{
			get
			{
				lock(this.SyncAcces)
				{
					return this.last_check_result;
				}
			}
		}
		
		public bool IsInitiatedByHKey
		{
			get
			{
				lock(this.SyncAcces)
				{
					return this.is_initiated_by_HKey; 	
				}
			}
		}
		
		public bool IsTimeRestricted
		{
			get
			{
				lock(this.SyncAcces)
				{
					return this.is_time_restricted;
				}
			}
		}

		public DateTime Deadline
		{
			get
			{
				lock(this.SyncAcces)
				{
					return this.deadline; 	
				}
			}
		}

		public string DeadLineDescription()
		{
			// Goes through the Deadline property, which takes the lock, and formats with the
			// configured culture.
			return this.Deadline.ToString(Config.Data.CurrentCultureInfo);
		}
		

		public TimeSpan ToDeadline
		{
			get
			{
				lock(this.SyncAcces)
				{
					return this.to_deadline; 	
				}
			}
		}
	}
}
