/*
 * Hosts plugin modules loaded from plugin DLLs and carries their messages into the examination
 * database. SetupPlugins makes this instance the shared static manager, loads each plugin.*.dll
 * found in the configured folder, adds the plugin assemblies' images and plugs every plugin in.
 * StartUp then brings ExaminationSoftType, ExaminationMethodic and MethodsAndPrograms records in
 * line with each plugin's association attributes, and settles examinations left busy. Plugins call
 * back through IModuleExchange: ProcessMessage, TransferData and TransferFile each open their own
 * object space, look up the examination by its Guid, change status, files or sessions, dispose the
 * space and then raise the Update event so views refresh. CloseUpPlugins shuts the plugins down
 * and clears the shared manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;

using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.ExpressApp.SystemModule;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Common.Errors;
using System.ServiceModel;

using System.IO;

using Nostrum.XDynamicModule;

using TaldaNor.Module.DC;

using TaldaNor.Configuration;
using TaldaNor.Module.Win.Controllers;

using TaldaNor.FileSystemData.BusinessObjects;


using System.Windows.Forms;

using TaldaNor.Common.Managers;
using TaldaNor.Common.Tools;
using System.Reflection;
using System.Diagnostics;
using System.Drawing;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;

namespace TaldaNor.Module.Win {
	/// <summary>
	/// Acts as both the XAF module and the dynamic module manager, so plugins receive this same
	/// instance in Plug. The exchange, view-updater and manager members are explicit interface
	/// implementations, so callers reach them only through those interfaces.
	/// </summary>
	[ToolboxItemFilter("Xaf.Platform.Win")]
	[ToolboxItemFilter("Xaf.Platform.Win")]
	[ToolboxItemFilter("Xaf.Platform.Win")]
	public sealed class WindowsFormsModule : ModuleBase, IModuleExchange, IViewUpdater, IDynamicModuleManager {

		/// <summary>
		/// Group used with CaptionHelper to look up the localized warning that StartUp shows.
		/// </summary>
		public const string LocalizationGroupId = "WindowsFormsModule";

		/// <summary>
		/// Disposed together with the module when it is not null.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Restarted when ProcessMessage is entered and stopped after its view update.
		/// </summary>
		private Stopwatch sw = new Stopwatch();

		/// <summary>
		/// Registers the core module and the Windows Forms system module as dependencies before XAF
		/// sets the modules up.
		/// </summary>
		public WindowsFormsModule() {
			InitializeComponent();
		}
		public override void Setup(ApplicationModulesManager moduleManager) {
			base.Setup(moduleManager);
		}
		public override void Setup(XafApplication application) {
			base.Setup(application);
		}

		/// <summary>
		/// Reads the static dynamicModuleManager, so SetupPlugins must run first. It works in two
		/// phases. First, it writes one soft type record per association attribute of every plugin
		/// assembly that carries a DynamicModuleAttribute, committing after each attribute when
		/// anything changed. Second, it refreshes examination state and releases busy examinations
		/// whose files are no longer locked.
		/// </summary>
		public void StartUp(IObjectSpace objectSpace) {
			// Cleared before SetModule is called for each association below, so the mapping is
			// rebuilt from the plugins loaded now.
			ExaminationSoftType.ClearModules();
			foreach(var module in dynamicModuleManager.EnumModules()) {
				// Only assemblies with a DynamicModuleAttribute are synced, and its OID becomes
				// the ModuleId of soft types created here.
				var attrib = module.GetType().Assembly.GetCustomAttributes(typeof(DynamicModuleAttribute), true).OfType<DynamicModuleAttribute>().FirstOrDefault();
				if(attrib != null) {
					// One plugin assembly may declare several associations, and each gets its own
					// record keyed by the association OID.
					var softTypes = GetModuleAssociationAttibutesByType(module);
					foreach(var av in softTypes) {
						ExaminationSoftType.SetModule(av.OID, module);
						var softType = objectSpace.FindObject<ExaminationSoftType>(CriteriaOperator.Parse("[ExaminationSoftTypeId] = ?", av.OID));
						var methodics = av.ExaminationMethods;
						// A new record takes every field from the attribute and gets allowTodel
						// false. An existing one only has ExaminationMethods and FullName
						// refreshed, so the Name, extension and ModuleId it already holds are
						// kept.
						if(softType == null) {
							softType = objectSpace.CreateObject<ExaminationSoftType>();
							softType.ModuleId = attrib.OID;
							softType.ExaminationSoftTypeId = av.OID;
							softType.Name = av.Association;
							softType.ExaminationFileExtension = av.FileExtension;
							softType.ExaminationMethods = (uint)methodics;
							var friendlyName = av.FriendlyName;
							// FullName falls back to Association when FriendlyName is null or
							// empty. For example, an attribute with Association "X" and no
							// friendly name gives FullName "X".
							if(string.IsNullOrEmpty(friendlyName)) {
								friendlyName = av.Association;
							}
							softType.FullName = friendlyName;
							softType.allowTodel = false;
						}
						else {
							// Compared first, so the setter runs only when the flags really
							// differ.
							if(softType.ExaminationMethods != (uint)methodics) {
								softType.ExaminationMethods = (uint)methodics;
							}
							var friendlyName = av.FriendlyName;
							if(string.IsNullOrEmpty(friendlyName)) {
								friendlyName = av.Association;
							}
							if(softType.FullName != friendlyName) {
								softType.FullName = friendlyName;
							}
						}


						// Every ExaminationMethodId except None gets an ExaminationMethodic row,
						// created on first sight and named with the enum caption. This happens
						// even when the current plugin does not support that method, so the table
						// follows the enum.
						var methodicsEnum = Enum.GetValues(typeof(ExaminationMethodId)).Cast<ExaminationMethodId>();
						foreach(ExaminationMethodId emId in methodicsEnum) {
							if(emId == ExaminationMethodId.None) {
								continue;
							}
							var method = objectSpace.FindObject<ExaminationMethodic>(CriteriaOperator.Parse("[Code] = ?", emId));
							if(method == null) {
								method = objectSpace.CreateObject<ExaminationMethodic>();
								method.Code = (uint)emId;
								method.Name = Common.Tools.ExpressAppProc.GetEnumCaption(emId, typeof(ExaminationMethodId));
							}
							// The plugin's methods form a flags value, and HasFlag is true only
							// when all bits of emId are set in it. For example, flags A|B link the
							// methodics for A and B to the soft type, once each, because Contains
							// is checked first.
							if(methodics.HasFlag(emId)) {
								if(!softType.Methodics.Contains(method)) {
									softType.Methodics.Add(method);
								}
								// For the soft type named "EEG Studio", a MethodsAndPrograms link
								// per supported method is also ensured. It is looked up by method
								// and soft type first, so rerunning StartUp adds no duplicate.
								if(softType.Name == "EEG Studio") {
									var mnpFilter = CriteriaOperator.Parse("[Method] = ? AND [SoftType] = ?",
										method, softType);
									var mnp = objectSpace.FindObject<MethodsAndPrograms>(mnpFilter);
									if(mnp == null) {
										mnp = objectSpace.CreateObject<MethodsAndPrograms>();
										mnp.Method = method;
										mnp.SoftType = softType;
									}
								}
							}
						}

						// The plugin is asked for its plug-in info; a null answer skips the
						// update.
						var obj = module.DoVerb(VerboseCommand.GeneratePlugInInfo);
						if(obj != null) {
							ExaminationSoftType.UpdatePlugInInfos(softType.ExaminationSoftTypeId, obj);
						}
						// Committed per association, so records from earlier associations are
						// already saved if a later one throws.
						if(objectSpace.IsModified) {
							objectSpace.CommitChanges();
						}
					}
				}
			}


			// Second phase: once state is updated, each examination still marked busy is checked
			// against its file on disk.
			ExaminationLogic.UpdateState(objectSpace);
			var busyObjs = ExaminationLogic.GetBusyExaminations(objectSpace);
			if(busyObjs.Count > 0) {
				var needReviewExams = new List<IExamination>();
				for(int i = 0; i < busyObjs.Count; i++) {
					var obj = busyObjs[i];
					if(obj != null) {
						var examFile = obj.ExaminationFile;
						if(examFile != null) {
							var fName = examFile.RealFileName;
							if(!string.IsNullOrEmpty(fName)) {
								var fInfo = new FileInfo(fName);
								// An examination is settled only when its file exists with
								// content, or when it allows an empty or missing file. One without
								// a file name, or with a missing file it does not allow, stays
								// busy. A file that FileWatcher reports Locked is queued for
								// review instead of being marked Successfully.
								if((fInfo.Exists && fInfo.Length > 0) || obj.AllowEmptyOrNotExistsFile) {
									if(FileWatcher.GetFileState(obj.ExaminationFile.RealFileName) == FileState.Locked) {
										needReviewExams.Add(obj);
									}
									else {
										obj.Status = ExaminationStatus.Successfully;
										obj.IsBusy = false;
									}
								}
							}
						}
					}
				}

				// One commit covers all examinations settled in the loop above.
				if(objectSpace.IsModified) {
					objectSpace.CommitChanges();
				}
				if(needReviewExams.Any()) {
					// Locked examinations are grouped by soft type id, so each plugin gets one
					// GetUniqueIds call carrying all of its files. Groups whose plugin is not
					// loaded are skipped.
					var groups = needReviewExams.GroupBy(e => e.ExaminationSoftType.ExaminationSoftTypeId).OrderBy(g => g.Key);
					foreach(var group in groups) {
						var module = dynamicModuleManager.GetModuleByAssociationID(group.Key);
						if(module == null) {
							continue;
						}
						// Maps each examination's Oid to its real file name for the plugin.
						var files = new Dictionary<Guid, string>();
						foreach(var exam in group) {
							files.Add((exam as DCBaseObject).Oid, exam.ExaminationFile.RealFileName);
						}
						// A non-empty dictionary in reply shows one warning box for this group. A
						// null reply, or a reply of another type, shows nothing.
						var uniqueIds = module.DoVerb(VerboseCommand.GetUniqueIds, files) as Dictionary<Guid, string>;
						if(uniqueIds != null) {
							if(uniqueIds.Count > 0) {
								var warn = CaptionHelper.GetLocalizedText(LocalizationGroupId,
								 "SomeFilesCouldNotBeProcessedWarning");
								DevExpress.ExpressApp.Win.WinApplication.Messaging.Show(warn,
									Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							}
						}
					}
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent() {
			this.RequiredModuleTypes.Add(typeof(TaldaNorModule));
			this.RequiredModuleTypes.Add(typeof(SystemWindowsFormsModule));
		}
		#endregion
		#region IModuleExchange
		/// <summary>
		/// Handles a command string from a plugin about the examination whose Oid is context. A
		/// Guid.Empty context leaves obj null; the ProcessExited and FileIsBackToWork branches
		/// handle that by reading a Guid list from param[0]. modified starts true and is cleared by
		/// FileOpened and by the two conclusion commands, which set it again when PrepareConclusion
		/// left changes to commit. The view refresh at the end runs only while it is true.
		/// </summary>
		void Nostrum.XDynamicModule.IModuleExchange.ProcessMessage(Guid context, string command, object[] param) {
			sw.Restart();
			var modified = true;
			IExamination obj = null;
			IObjectSpace objectSpace = null;
			try {
				objectSpace = this.Application.CreateObjectSpace();
				if(context != Guid.Empty) {
					obj = objectSpace.GetObjectByKey<IExamination>(context);
					// An unknown examination is logged and the call returns at once, so no view
					// update follows; finally still disposes the object space.
					if(obj == null) {
						Tracing.Tracer.LogError("ProcessMessage({0}, {1}) Examination [id={0}] is not found in the database", context, command);
						return;
					}
				}
				switch(command) {
					case "ProcessStarted":
						// IsBusy is not persisted: setting it marks the examination busy for the
						// process at once (its marker file too). The status is committed only when
						// it changes here; an examination that is already Recording keeps it.
						obj.IsBusy = true;
						if(obj.Status != ExaminationStatus.Recording) {
							obj.Status = ExaminationStatus.Busy;
							objectSpace.CommitChanges();
						}
						break;
					// With a context, the single examination is finalized as Successfully; without
					// one, param[0] holds a list of examination Oids.
					case "ProcessExited":
						if(obj != null) {
							FinalizeExamination(objectSpace, obj, ExaminationStatus.Successfully);
						}
						else {
							// Each Guid adds an Oid equality to an OR chain that starts as null.
							// CriteriaOperator.Or skips null operands, so three Guids give Oid=a
							// OR Oid=b OR Oid=c. An empty list leaves the filter null, and
							// then no examination is finalized.
							var uids = (IEnumerable<Guid>)param[0];
							var filter = default(CriteriaOperator);
							foreach(var uid in uids) {
								filter = CriteriaOperator.Or(filter, new BinaryOperator("Oid", uid));
							}
							if(ReferenceEquals(filter, null)) {
								break;
							}
							// Each match goes through FinalizeExamination, which commits
							// separately for each examination it changes.
							var exams = objectSpace.GetObjects<IExamination>(filter);
							var objs = exams as IEnumerable<IExamination>;
							if(objs != null) {
								foreach(IExamination o in objs) {
									FinalizeExamination(objectSpace, o, ExaminationStatus.Successfully);
								}
							}
						}
						break;
					// Unlike ProcessExited, this marks the examination Successfully and stamps
					// TimeStop without looking at IsBusy or the file.
					case "Terminate":
						obj.TimeStop = DateTime.Now;
						obj.Status = ExaminationStatus.Successfully;
						objectSpace.CommitChanges();
						break;
					// Opening a file changes nothing stored, so no view refresh follows.
					case "FileOpened":
						modified = false; break;
					// Goes through the same busy and file checks as ProcessExited but ends with
					// status SolvingIssue.
					case "FileClosed":
						FinalizeExamination(objectSpace, obj, ExaminationStatus.SolvingIssue);
						break;
					// Releases the examination and records SolvingIssue at once, without the file
					// checks that FinalizeExamination makes.
					case "FileOpenError":
						obj.IsBusy = false;
						obj.Status = ExaminationStatus.SolvingIssue;
						objectSpace.CommitChanges();
						break;
					// Only an Added examination moves to Busy, and any other status is kept. In
					// the list form, each changed examination is committed on its own.
					case "FileIsBackToWork":
						if(obj != null) {
							if(obj.Status == ExaminationStatus.Added) {
								obj.Status = ExaminationStatus.Busy; objectSpace.CommitChanges();
							}
						}
						else {
							var uids = (IEnumerable<Guid>)param[0];
							var filter = default(CriteriaOperator);
							foreach(var uid in uids) {
								filter = CriteriaOperator.Or(filter, new BinaryOperator("Oid", uid));
							}
							if(ReferenceEquals(filter, null)) {
								break;
							}
							var exams = objectSpace.GetObjects<IExamination>(filter);
							var objs = exams as IEnumerable<IExamination>;
							if(objs != null) {
								foreach(IExamination o in objs) {
									if(o.Status == ExaminationStatus.Added) {
										o.Status = ExaminationStatus.Busy; objectSpace.CommitChanges();
									}
								}
							}
						}
						break;
					case "FileReOpened": obj.Status = ExaminationStatus.Badly; objectSpace.CommitChanges(); break;
					// Requires the current user to be an Employee with PermitToConclusion;
					// otherwise ErrorManager raises the permission error. Any exception in the
					// block becomes a FaultException that carries ErrorManager's code and the
					// message "OpenConclusionFile_ExecuteCommand_Error".
					case "OpenConclusionFile": {
							modified = false;
							try {
								var currentUser = SecuritySystem.CurrentUser as TaldaNor.Module.BusinessObjects.Employee;
								if(currentUser.PermitToConclusion) {
									{
										var sessionId = "";
										// param[0], when present, is a session id, and the
										// matching session's conclusion file replaces the
										// examination's own. An id that matches no session keeps
										// the examination's file.
										if(param != null && param.Length > 0) {
											sessionId = (string)param[0];
										}
										var conFile = obj.ConclusionFile;
										ExaminationSession sessionObj = null;
										if(!string.IsNullOrEmpty(sessionId)) {
											var sessions = obj.Sessions;
											if(sessions.Count > 0) {
												sessionObj = sessions.FirstOrDefault(s => s.Id == sessionId);
												if(sessionObj != null) {
													conFile = sessionObj.ConclusionFile;
												}
											}
										}
										// The first organization found (null criteria) supplies
										// merge fields together with the examination and the
										// session.
										var org = objectSpace.FindObject<IOrganization>(null);
										var dict = ConclusionHelper.GetMergeDictionary(obj, org, sessionObj);
										// PrepareConclusion may create or change objects, so the
										// object space is committed and modified is set again
										// before the document is opened.
										var conclusion = ConclusionHelper.PrepareConclusion(objectSpace, conFile, obj, sessionObj);

										if(objectSpace.IsModified) {
											objectSpace.CommitChanges();
											modified = true;
										}
										if(conclusion != null) {
											var patientFullName = obj.Patient != null ? obj.Patient.FullName : string.Empty;
											var fileName = conclusion.RealFileName;
											var fInfo = new FileInfo(fileName);
											var tmplFileName = "";
											// The template path is set only when the conclusion
											// file is missing or empty and a Conclusion template
											// exists. Only then is the document restored from the
											// template; otherwise the existing file is opened as
											// it is.
											if(!fInfo.Exists || fInfo.Length == 0) {
												var tmpl = objectSpace.FindObject<TemplateFile>(CriteriaOperator.Parse(
													"TemplateType = ?", TemplateType.Conclusion));
												if(tmpl != null) {
													tmplFileName = tmpl.RealFileName;
												}
											}
											if(File.Exists(tmplFileName)) {
												DocumentManager.RestoreFromTemplate(tmplFileName, fInfo.FullName, patientFullName, dict);
											}
											else {
												DocumentManager.OpenFile(fInfo.FullName, patientFullName, dict);
											}
										}
									}
								}
								else {
									ErrorManager.RaiseException(ErrorCode.YouDontHavePermittionForConclusion);
								}
							}
							catch(Exception e) {
								var msg = string.Format("{0}_ExecuteCommand_Error", command);
								throw new FaultException<uint>(ErrorManager.GetExceptionCode(e), msg);
							}
						}
						break;
					// param[0] is the file to merge in, and an optional param[1] is a session id;
					// with no params nothing happens. Session and template handling match
					// OpenConclusionFile. The difference is that the conclusion is always merged
					// into with DocumentMerge, after being restored from the template when it was
					// missing or empty.
					case "InsertIntoConclusionFile":
						modified = false;
						if(param != null && param.Length > 0) {
							var fNameToIns = param[0].ToString();
							var sessionId = "";
							if(param.Length > 1) {
								sessionId = param[1].ToString();
							}
							try {
								var currentUser = SecuritySystem.CurrentUser as TaldaNor.Module.BusinessObjects.Employee;
								if(currentUser.PermitToConclusion) {

									var conFile = obj.ConclusionFile;
									ExaminationSession sessionObj = null;
									if(!string.IsNullOrEmpty(sessionId)) {
										var sessions = obj.Sessions;
										if(sessions.Count > 0) {
											sessionObj = sessions.FirstOrDefault(s => s.Id == sessionId);
											if(sessionObj != null) {
												conFile = sessionObj.ConclusionFile;
											}
										}
									}
									var org = objectSpace.FindObject<IOrganization>(null);
									var dict = ConclusionHelper.GetMergeDictionary(obj, org, sessionObj);
									var conclusion = ConclusionHelper.PrepareConclusion(objectSpace, conFile, obj, sessionObj);

									if(objectSpace.IsModified) {
										objectSpace.CommitChanges();
										modified = true;
									}
									if(conclusion != null) {
										var patientFullName = obj.Patient != null ? obj.Patient.FullName : string.Empty;
										var fileName = conclusion.RealFileName;
										var fInfo = new FileInfo(fileName);
										var tmplFileName = "";
										if(!fInfo.Exists || fInfo.Length == 0) {
											var tmpl = objectSpace.FindObject<TemplateFile>(CriteriaOperator.Parse(
												"TemplateType = ?", TemplateType.Conclusion));
											if(tmpl != null) {
												tmplFileName = tmpl.RealFileName;
											}
										}
										if(File.Exists(tmplFileName)) {
											DocumentManager.RestoreFromTemplate(tmplFileName, fInfo.FullName, patientFullName, dict);
										}
										DocumentManager.DocumentMerge(fInfo.FullName, fNameToIns, patientFullName, dict);
									}
								}
								else {
									ErrorManager.RaiseException(ErrorCode.YouDontHavePermittionForConclusion);
								}
							}
							catch(Exception e) {
								var msg = string.Format("{0}_ExecuteCommand_Error", command);
								throw new FaultException<uint>(ErrorManager.GetExceptionCode(e), msg);
							}
						}
						break;
					case "RecordOnCardCancelled":
						objectSpace.Delete(obj);
						objectSpace.CommitChanges();
						break;
					// Ending card recording returns a Recording examination to Busy and keeps any
					// other status.
					case "RecordOnCardStopped":
						if(obj.Status == ExaminationStatus.Recording) {
							obj.Status = ExaminationStatus.Busy;
							objectSpace.CommitChanges();
						}
						break;
					// param[0] must be a string device id, and setting it also moves the
					// examination to Recording.
					case "SetDeviceId":
						var devId = (string)param[0];
						obj.Device = devId;
						obj.Status = ExaminationStatus.Recording;
						objectSpace.CommitChanges();
						break;
					// param[0] is the session index as an int, and param[1] is an optional id. The
					// first session whose SessionIndex is still -1 receives them, an empty
					// description and a new empty RTF conclusion file; with no such session
					// nothing is created. The file name joins the yyMMdd RegDate, ObjectCode,
					// CONCL and the id with underscores. For example, ObjectCode A1 and id S2 give
					// the six date digits followed by _A1_CONCL_S2.rtf, before invalid characters
					// are removed.
					case "SET_SESSION_ID": {
							var sessionId = "";
							var sessionIndex = -1;
							var description = "";
							if(param.Length > 0) {
								sessionIndex = (int)param[0];
								if(param.Length > 1) {
									var sessionVal = param[1];
									if(sessionVal != null) {
										sessionId = sessionVal.ToString();
									}
								}
								var sessions = obj.Sessions;
								if(sessions != null && sessions.Count > 0) {
									var session = sessions.FirstOrDefault(s => s.SessionIndex == -1);
									if(session != null) {
										session.SessionIndex = sessionIndex;
										session.Id = sessionId;
										session.Description = description;

										var conclusion = objectSpace.CreateObject<ConclusionFile>();
										conclusion.OwnerId = (obj as DCBaseObject).Oid;
										conclusion.TemplateType = TemplateType.Conclusion;

										var prefix = obj.ObjectCode;
										var dateon = obj.RegDate.ToString("yyMMdd");
										var suffix = dateon + "_" + prefix + "_" + "CONCL" + "_" + sessionId;
										var fileName = CommonProc.GetFileNameWithoutInvalidChars(suffix, ".rtf");
										var codePath = obj.CodePath;
										conclusion.InitEmptyFile(codePath, fileName);
										conclusion.SessionIndex = sessionIndex;
										conclusion.SessionId = sessionId;
										session.ConclusionFile = conclusion;
										objectSpace.CommitChanges();
									}
								}
							}
						}
						break;
					// For a Registration examination, the named session and every session still at
					// index -1 are deleted, and the examination itself is deleted once none
					// remain. Any other method deletes the examination outright. The session id is
					// read only when param has exactly two entries.
					case "SESSION_CANCELLED":
						var method = obj.ExaminationMethodic;
						if(method != null) {
							if(method.Code == (uint)ExaminationMethodId.Registration) {
								var sessions = obj.Sessions;
								if(sessions != null) {
									var sessionId = "";
									if(param.Length == 2) {
										var sessionIndex = (int)param[0];
										sessionId = (string)param[1];
									}
									if(sessions.Count > 0) {
										if(!string.IsNullOrEmpty(sessionId)) {
											var session = sessions.FirstOrDefault(s => s.Id == sessionId);
											objectSpace.Delete(session);
											objectSpace.CommitChanges();
										}
										var sList = sessions.Where(s => s.SessionIndex == -1).ToList();
										sList.ForEach(s => {
											objectSpace.Delete(s);
										});
										objectSpace.CommitChanges();
									}
								}
								// Once its last session is gone, the examination record itself is
								// removed.
								if(obj.Sessions.Count == 0) {
									objectSpace.Delete(obj);
									objectSpace.CommitChanges();
								}
							}
							else {
								if(obj != null) {
									objectSpace.Delete(obj);
									objectSpace.CommitChanges();
								}
							}
						}
						break;
					// Unknown commands are only logged; modified is still true, so the view
					// refresh below runs.
					default: Tracing.Tracer.LogWarning("Unknown command \"{0}\"", command); break;
				}
			}
			finally {
				if(objectSpace != null) {
					objectSpace.Dispose();
				}
			}
			// Raised after the object space is disposed, so handlers reload from the database
			// rather than from this call's objects.
			if(modified) {
				OnViewUpdate();
			}
			sw.Stop();
		}

		/// <summary>
		/// Closes an examination only while it is busy, and does nothing otherwise. A Recording or
		/// SolvingIssue examination is released, but its status and file are left alone; IsBusy is
		/// not persisted (the process's busy set and marker file), so the release needs no commit.
		/// A missing file deletes the examination unless AllowEmptyOrNotExistsFile is set. An empty
		/// file name leaves the examination busy.
		/// </summary>
		private void FinalizeExamination(IObjectSpace objectSpace, IExamination examination, ExaminationStatus status) {
			if(examination.IsBusy) {
				if(examination.Status == ExaminationStatus.Recording
					|| examination.Status == ExaminationStatus.SolvingIssue) {
					examination.IsBusy = false;
					return;
				}
				var fName = examination.ExaminationFile.RealFileName;
				if(!string.IsNullOrEmpty(fName)) {
					var fInfo = new FileInfo(fName);
					if(!fInfo.Exists && !examination.AllowEmptyOrNotExistsFile) {
						objectSpace.Delete(examination);
						objectSpace.CommitChanges();
					}
					else {
						examination.Status = status; examination.TimeStop = DateTime.Now; examination.IsBusy = false;
						objectSpace.CommitChanges();
					}
				}
			}
		}

		/// <summary>
		/// Accepts a data stream from a plugin for an examination. Only application/rtf does work:
		/// the stream is written over the conclusion file, and a failed write shows a localized
		/// error box. application/examination_data is accepted with no action, and any other type
		/// is logged.
		/// </summary>
		void Nostrum.XDynamicModule.IModuleExchange.TransferData(Guid context, string contentType, Stream dataStream) {
			UnitOfWork uow = null;
			IObjectSpace objectSpace = null;
			try {
				objectSpace = this.Application.CreateObjectSpace();
				// The examination is read through a separate UnitOfWork over the object space's
				// data layer, so the object space must be an XPObjectSpace.
				uow = new UnitOfWork((objectSpace as XPObjectSpace).Session.DataLayer);
				var obj = uow.GetObjectByKey<IExamination>(context);
				if(obj == null) {
					Tracing.Tracer.LogError("TransferData({0}, {1}, {2}) Examination [id={0}] is not found in the database", context, contentType, "dataStream");
					return;
				}

				switch(contentType) {
					case "application/examination_data": break;
					case "application/rtf": {
							var conclFile = obj.ConclusionFile;
							if(!RTFData.TryToWriteRtfFile(conclFile.RealFileName, dataStream)) {
								string warning = CaptionHelper.GetLocalizedText(@"Exceptions\FileProcessing",
									@"TryToWriteRtfFileError");
								DevExpress.ExpressApp.Win.WinApplication.Messaging.Show(warning,
									Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
						}
						break;
					default: Tracing.Tracer.LogError("Unknown contentType \"{0}\"", contentType); break;
				}
			}
			finally {
				if(uow != null) {
					uow.Dispose();
				}
				if(objectSpace != null) {
					objectSpace.Dispose();
				}
			}
			// Views are refreshed for every recognised or unrecognised content type, once the
			// examination was found.
			OnViewUpdate();
		}
		/// <summary>
		/// Stores a file sent by a plugin as a FileSystemStoreObject attachment owned by the
		/// examination.
		/// </summary>
		void Nostrum.XDynamicModule.IModuleExchange.TransferFile(Guid context, string fileName, Stream dataStream, long initialSize) {
			IObjectSpace objectSpace = null;
			try {
				objectSpace = this.Application.CreateObjectSpace();
				var obj = objectSpace.GetObjectByKey<IExamination>(context);
				if(obj == null) {
					Tracing.Tracer.LogError("TransferFile({0}, {1}, {2}, {3}) Examination [id={0}] is not found in the database", context, fileName, "dataStream", initialSize);
					return;
				}
				// Checked after the examination lookup, so an unknown examination is logged rather
				// than thrown. initialSize serves only this check.
				if((string.IsNullOrEmpty(fileName) || (initialSize <= 0))) {
					throw new Exception("Invalid file transfer params.");
				}
				var ownerId = (obj as DCBaseObject).Oid;
				var filArr = objectSpace.GetObjects<FileSystemStoreObject>(CriteriaOperator.Parse("[OwnerId]= ?", ownerId));
				var names = default(List<string>);
				if(filArr != null) {
					names = filArr.Cast<FileSystemStoreObject>().Select(x => x.FileName).ToList();
				}
				// The requested name is passed together with the names of the examination's
				// existing attachments, or null when GetObjects returned null, to GetIncrName.
				var tamFileName = CommonProc.GetIncrName(fileName, names);
				var fileDir = obj.AttacmentsPath;

				var fs = objectSpace.CreateObject<FileSystemStoreObject>();
				fs.OwnerId = ownerId;
				fs.LoadFromStream(fileDir, tamFileName, dataStream);
				objectSpace.CommitChanges();
			}
			finally {
				if(objectSpace != null) {
					objectSpace.Dispose();
				}
			}
			OnViewUpdate();
		}
		void IModuleExchange.WriteLog(string msg) {
			Tracing.Tracer.LogText(msg);
		}

		#endregion IModuleExchange

		#region IViewUpdater
		/// <summary>
		/// Backing delegate for the explicit Update event, which OnViewUpdate raises with empty
		/// args.
		/// </summary>
		private EventHandler update;
		event EventHandler IViewUpdater.Update {
			add { update += value; }
			remove { update -= value; }
		}

		void OnViewUpdate() {
			if(update != null) update(this, new EventArgs());
		}

		/// <summary>
		/// Backing delegate for UpdateObject, raised by OnUpdateObject with the object passed to
		/// it.
		/// </summary>
		private Action<object> updateObject;
		event Action<object> IViewUpdater.UpdateObject {
			add { updateObject += value; }
			remove { updateObject -= value; }
		}

		void OnUpdateObject(object obj) {
			if(updateObject != null) updateObject(obj);
		}

		#endregion        

		#region Plugins

		/// <summary>
		/// Static so that StartUp and the static GetImagesDict can reach the plugin manager.
		/// SetupPlugins sets it and CloseUpPlugins clears it, so one module instance owns it at a
		/// time.
		/// </summary>
		internal static IDynamicModuleManager dynamicModuleManager = null;

		/// <summary>
		/// Plugin instances in the order LoadModule created them. EnumModules hands out this list
		/// itself, not a copy.
		/// </summary>
		List<IDynamicModule> Modules = new List<IDynamicModule>();

		#region IDynamicModuleManager Members

		IEnumerable<IDynamicModule> IDynamicModuleManager.EnumModules() {
			return Modules;
		}

		IEnumerable<IDynamicModule> IDynamicModuleManager.EnumModulesByAssociation(string type, string value) {
			return Enumerable.Empty<IDynamicModule>();
		}

		IDynamicModule IDynamicModuleManager.AddModule(DBOPlugInAttribute attribute, string parameters) {
			return null;
		}

		/// <summary>
		/// Concatenates each plugin's EnumPluginInfo strings. A plugin that answers with anything
		/// other than a string sequence adds nothing.
		/// </summary>
		IEnumerable<string> IDynamicModuleManager.GetModulesInformation() {
			var list = new List<string>();
			foreach(var dynamicModule in Modules) {
				var arr = dynamicModule.DoVerb(VerboseCommand.EnumPluginInfo) as IEnumerable<string>;
				if(arr != null) {
					list.AddRange(arr);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the first loaded plugin whose assembly declares a ModuleAssociationAttribute of
		/// type "ExaminationType" with this OID, or null. StartUp skips a group of examinations on
		/// null. GetModuleAssociationAttibutesByType, by contrast, returns attributes of every
		/// type.
		/// </summary>
		IDynamicModule IDynamicModuleManager.GetModuleByAssociationID(Guid AttributeID) {
			string AttributeType = "ExaminationType";
			var modules = Modules.Cast<IDynamicModule>().Where(module => module.GetType().Assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).OfType<ModuleAssociationAttribute>().Any(attribute => attribute.AssociationType == AttributeType && attribute.OID == AttributeID));
			return modules.FirstOrDefault();
		}

		private IEnumerable<ModuleAssociationAttribute> GetModuleAssociationAttibutesByType(IDynamicModule module) {
			return module.GetType().Assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).OfType<ModuleAssociationAttribute>();
		}

		/// <summary>
		/// Reuses an already loaded assembly whose name matches the file's definition, and
		/// otherwise loads it by that name. It then creates one instance of each exported type that
		/// implements IDynamicModule, through its parameterless constructor. Any exception is
		/// logged and swallowed, so one bad file does not stop the others loading. Instances
		/// created before a failure in the same assembly stay in Modules.
		/// </summary>
		void IDynamicModuleManager.LoadModule(string assemblyFile, object[] args = null) {
			try {
				var names = System.Reflection.AssemblyName.GetAssemblyName(assemblyFile);

				var thisName = AppDomain.CurrentDomain.GetAssemblies().Where(a => System.Reflection.AssemblyName.ReferenceMatchesDefinition(names, a.GetName())).FirstOrDefault();
				if(thisName == null) {
					thisName = Assembly.Load(names);
				}
				if(thisName != null) {
					var modulePlugIns = thisName.GetExportedTypes();
					foreach(var type in modulePlugIns) {
						var interfaces = type.GetInterfaces();
						if(interfaces.Contains(typeof(IDynamicModule))) {
							var module = Activator.CreateInstance(type) as IDynamicModule;
							if(module != null) {
								Modules.Add(module);
							}
						}
					}
				}
			}
			catch(Exception e) {
				Tracing.Tracer.LogError(e);
			}
		}

		void IDynamicModuleManager.SetupModuleMenu(IDynamicModule module) {
		}

		/// <summary>
		/// Does nothing when the plugin folder does not exist. Loading goes through the static
		/// manager, so SetupPlugins must have assigned it first.
		/// </summary>
		void IDynamicModuleManager.Startup(ModuleManagerConfigData configuration) {
			if(!Directory.Exists(Config.PluginPath)) return;
			var pluginFiles = Directory.GetFiles(Config.PluginPath, "plugin.*.dll");
			foreach(var fileName in pluginFiles) {
				dynamicModuleManager.LoadModule(fileName, null);
			}

			var modNeedImgs = dynamicModuleManager.EnumModules().Select(m => m.GetType().Assembly.GetName().Name)
				.ToArray();


			// The image loader is reset and re-initialised with its current sources plus one
			// assembly resource source per plugin assembly name, skipping any source already in
			// the list by equality. If there are no current sources, plugin images are not added.
			var curImgs = ImageLoader.Instance.ImageSources;
			if(curImgs != null) {
				var imgRes = new List<ImageSource>(curImgs);
				ImageLoader.Reset();
				foreach(var md in modNeedImgs) {
					var imgRs = new AssemblyResourceImageSource(md);
					if(!imgRes.Contains(imgRs)) {
						imgRes.Add(imgRs);
					}

				}
				ImageLoader.Init(imgRes.ToArray());
			}
		}

		/// <summary>
		/// No plugin can be unplugged by name; Unplug does nothing.
		/// </summary>
		bool IDynamicModuleManager.CanUnplug(string name) {
			return false;
		}

		/// <summary>
		/// Gives each plugin this manager, which also serves as the IModuleExchange and
		/// IViewUpdater it talks back through.
		/// </summary>
		void IDynamicModuleManager.Plug() {
			foreach(var dynamicModule in Modules) {
				dynamicModule.Plug(this);
			}
		}

		void IDynamicModuleManager.Unplug(string name) {
		}

		void IDynamicModuleManager.PostMessage(string message) {
		}
		void IDynamicModuleManager.DoVerb(string verb, params object[] args) {
		}

		/// <summary>
		/// Shuts each plugin down in load order; the Modules list keeps its entries.
		/// </summary>
		void IDynamicModuleManager.Shutdown() {
			foreach(var dynamicModule in Modules) {
				dynamicModule.Shutdown();
			}
		}

		#endregion

		/// <summary>
		/// Order matters: the static field must be set before Startup, which loads through it. Plug
		/// runs only after every plugin file has been loaded.
		/// </summary>
		public void SetupPlugins() {
			dynamicModuleManager = this;
			dynamicModuleManager.Startup(null);
			dynamicModuleManager.Plug();
		}

		/// <summary>
		/// Clearing the field makes a second call do nothing.
		/// </summary>
		public void CloseUpPlugins() {
			if(dynamicModuleManager != null) {
				dynamicModuleManager.Shutdown();
				dynamicModuleManager = null;
			}
		}

		/// <summary>
		/// Maps image keys to images for examination file types. The key is "examination_" plus the
		/// attribute's file extension without its leading dot, so ".abc" gives "examination_abc".
		/// The image is ImageName_32x32, or ImageName itself when the first has no image. The first
		/// attribute for an extension wins, attributes with no image are skipped, and unknown_32x32
		/// is always present as the default.
		/// </summary>
		public static Dictionary<string, Image> GetImagesDict() {
			var dict = new Dictionary<string, Image>();
			var defImg = ImageLoader.Instance.GetImageInfo("unknown_32x32").Image;
			dict.Add("unknown_32x32", defImg);
			if(dynamicModuleManager != null) {
				var modules = dynamicModuleManager.EnumModules();
				foreach(var m in modules) {
					var orgAttrs = m.GetType().Assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).OfType<ModuleAssociationAttribute>();
					foreach(var attr in orgAttrs) {
						var imgName = attr.ImageName;
						var imgKey = $"examination_{attr.FileExtension.TrimStart('.')}";
						var imgSizeName = $"{imgName}_32x32";
						var ii = ImageLoader.Instance.GetImageInfo(imgSizeName);
						var img = ii.Image != null ? ii.Image : ImageLoader.Instance.GetImageInfo(imgName).Image;
						var i = img;
						if(i != null) {
							if(!dict.ContainsKey(imgKey)) {
								dict.Add(imgKey, i);
							}
						}
					}
				}
			}
			return dict;
		}

		#endregion
	}
}
