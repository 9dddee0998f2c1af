/*
 * Routes keyboard and mouse-wheel Windows messages aimed at a DocumentForm to actions on that
 * form's active docked window. Key messages go through ProcessMessageForForm, either directly or
 * from ProcessMessageForControl after it climbs to the owning form. That method first handles a
 * fixed set of keys itself (Ctrl, arrows, Space, Escape). If the key is still unhandled on
 * key-down, it looks up the ShortCutManager binding and runs named controller commands or passes
 * the binding to DispatchShortCutCommand. Modifier flags are refreshed on every key message, and
 * per-key pressed flags for Up, Down and Space persist between messages to tell a first press from
 * a repeat. Initialize must run before shortcut bindings take effect, and the static
 * TryToProcessKeyboardOrWheelMessage reaches all of this through Program.KeyManager.
 */
using System;
using System.Windows.Forms;
using Ralvidor.Win32API;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.GARLARAView;
using Dashboard = Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Essentials;
using WeifenLuo.WinFormsUI.Docking;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Holds the shortcut table plus the modifier and held-key flags shared across calls, so one
    /// instance is meant to see every key message in order.
    /// </summary>
    internal class KeyboardManager
	{

        internal KeyboardManager()
        {
        }
        /// <summary>
        /// Until this runs SCManager is null, and ProcessMessageForForm skips the shortcut lookup
        /// entirely, so only the directly handled keys work. Calling it again replaces the table.
        /// </summary>
        public void Initialize()
        {
			SCManager = new ShortCutManager();
        }

		public ShortCutManager SCManager { get; private set; }

		/// <summary>
		/// Overwritten from asynchronous key state at the start of every ProcessMessageForForm call
		/// and only meaningful during that call; ProcessMouseWheelMessage uses locals of the same
		/// names decoded from the message instead.
		/// </summary>
		private bool ShiftPressed, ControlPressed, AltPressed;

		/// <summary>
		/// Returns false for a null control, for any message that is not one of the four key
		/// messages, or when no ancestor is a DocumentForm. The search starts at ctrl.Parent, so a
		/// DocumentForm passed in as ctrl is not matched itself.
		/// </summary>
		public bool ProcessMessageForControl(ref Message m, Control ctrl)
		{
			if (ctrl == null)
			{
				return false;
			}
			
			if (m.Msg != Win32.WM_KEYDOWN && 
				m.Msg != Win32.WM_KEYUP && 
				m.Msg != Win32.WM_SYSKEYDOWN &&
				m.Msg != Win32.WM_SYSKEYUP)
			{
				return false;
			}
			Control c = ctrl.Parent;
			// The null test stops the walk at the top-level control; c is non-null after the loop
			// only when it is a DocumentForm, so the cast below cannot yield null.
			while (!(c is DocumentForm) && c != null)
			{
				c = c.Parent;
			}
			if (c == null)
			{
				return false;
			}
			return ProcessMessageForForm(ref m, c as DocumentForm);
		}

		/// <summary>
		/// Each is set true on a key-down and false on the matching key-up. A repeated key-down
		/// while the key is held therefore sees true, which is how the Up, Down and Space branches
		/// act once per press.
		/// </summary>
		private bool KeyUpPressed, KeyDownPressed, KeySpacePressed;

		/// <summary>
		/// Returns true when the key was consumed. The direct switch runs first; the shortcut table
		/// is consulted only if nothing there set IsProcessed, and only for key-down messages, so
		/// key-ups never reach it. For a non-null form m.Result is always set to zero, handled or
		/// not.
		/// </summary>
		public bool ProcessMessageForForm(ref Message m, DocumentForm form)
		{
			if (form == null)
			{
				return false;
			}
			bool IsDown = (m.Msg == Win32.WM_KEYDOWN || m.Msg == Win32.WM_SYSKEYDOWN);
			// Modifiers come from the live keyboard state rather than from the message, so they
			// reflect what is held at the moment the message is processed.
			ShiftPressed = Win32.AsyncShiftPressed;
			ControlPressed = Win32.AsyncControlPressed;
			AltPressed = Win32.AsyncAltPressed;
			// Every branch below targets the form's active document window; most act only when it
			// is an EEGWindow and otherwise leave the key to the shortcut table.
			IDockContent DockContent = null;
			if (DockContent == null)
			{
				DockContent = form.ActiveDocumentWindow;
			}			
			// For key messages WParam carries the virtual-key code; the same integer is passed
			// unchanged to the shortcut lookup.
			int Key = m.WParam.ToInt32();
			Win32.VK vk = (Win32.VK)Key;
			Command cmd = null;
			bool IsProcessed = false;
			switch (vk)
			{
				// Press fires Extended|ModifierKey with Activate, and release fires the same pair
				// with Nothing added instead. Both are consumed only when the active window is an
				// EEGWindow.
				case Win32.VK.VK_CONTROL:
					if (DockContent is EEGWindow)
					{
						ViewOperationEx vop = ViewOperationEx.Extended | ViewOperationEx.ModifierKey;
						if (IsDown)
						{
							vop |= ViewOperationEx.Activate;
						} else {
							vop |= ViewOperationEx.Nothing;
						}
						(DockContent as EEGWindow).FirePerformViewOperation(vop, 0, 0, true);
						IsProcessed = true;
					}
					break;
				// With Shift or Ctrl, key-down fires a backward selection operation: Shift adds
				// IncreaseSelection and Ctrl adds ByAmplitude, so Ctrl+Shift+Left carries both.
				// The matching key-up does nothing but is still consumed. Without modifiers, the
				// down message passes Extended to SwitchScroll and the up message passes the same
				// flags without it.
				case Win32.VK.VK_LEFT:
					EEGWindow EEGWnd = DockContent as EEGWindow;
					if (EEGWnd != null)
					{
						if (ShiftPressed || ControlPressed)
						{
							if (IsDown)
							{
								ViewOperationEx vop = ViewOperationEx.ComplexCommandEmulation | ViewOperationEx.Selection | ViewOperationEx.Backward;
								if (ShiftPressed)
								{
									vop |= ViewOperationEx.IncreaseSelection;
								}
								if (ControlPressed)
								{
									vop |= ViewOperationEx.ByAmplitude;
								}
								EEGWnd.FirePerformViewOperation(vop, 0, 0, true);
							}
						} else
						{
							if (IsDown) 
							{
								EEGWnd.SwitchScroll(ViewOperationEx.Extended | ViewOperationEx.Scroll | ViewOperationEx.Backward, 0);
                            }
                            else
                            {
                                EEGWnd.SwitchScroll(ViewOperationEx.Scroll | ViewOperationEx.Backward, 0);
                            }
                        }
						IsProcessed = true;
					}
					break;
				// Mirrors the Left branch with Forward in place of Backward.
				case Win32.VK.VK_RIGHT:
					EEGWindow EEGWndR = DockContent as EEGWindow;
					if (EEGWndR != null)
					{
						if (ShiftPressed || ControlPressed)
						{
							if (IsDown)
							{
								ViewOperationEx vop = ViewOperationEx.ComplexCommandEmulation | ViewOperationEx.Selection | ViewOperationEx.Forward;
								if (ShiftPressed)
								{
									vop |= ViewOperationEx.IncreaseSelection;
								}
								if (ControlPressed)
								{
									vop |= ViewOperationEx.ByAmplitude;
								}
								EEGWndR.FirePerformViewOperation(vop, 0, 0, true);
							}
						} else
						{
							if (IsDown)
							{
								EEGWndR.SwitchScroll(ViewOperationEx.Extended | ViewOperationEx.Scroll | ViewOperationEx.Forward, 0);
                            }
                            else
                            {
                                EEGWndR.SwitchScroll(ViewOperationEx.Scroll | ViewOperationEx.Forward, 0);
                            }
                        }
						IsProcessed = true;
					}
					break;
				// Acts only on key-down and only with a bound session. While inputting with no
				// modifier held, it steps flash frequency or audio period up for the selected
				// auxiliary hardware. Otherwise it fires a backward channel scroll. With no
				// session the key is left to the shortcut table.
				case Win32.VK.VK_UP:
					if (IsDown)
					{
						EEGWindow ew = DockContent as EEGWindow;
						if (ew != null && ew.GetBoundSession() != null)
						{
							int IsNotInputing = 0;
							// Any modifier forces the channel-scroll path even during input, so
							// Ctrl+Up never changes stimulation.
							if (!ew.GetBoundSession().Parameters.Inputing || ControlPressed || ShiftPressed || AltPressed)
							{
								IsNotInputing = 1;
							}
							if (IsNotInputing == 0)
							{
								HardwareClassID AuxHWClassID = Config.Data.InputDefPar.GetSelectedAuxHardwareClassID(HardwareClassID.UndefinedHardware);
								if (AuxHWClassID == HardwareClassID.ILSFlashLS)
								{
									// A step applies on the first press; a held key keeps stepping
									// only while stimulation is Off, so auto-repeat cannot change
									// a running stimulus.
									if (!KeyUpPressed || Program.DeviceController.StimState == StimulationState.Off)
									{
										form.SetFlashStimulationFrequency(DocumentForm.FactorSetMode.Inc, 0);
									}
								}
								if (AuxHWClassID == HardwareClassID.ILSAudioAudioLS)
								{
									if (!KeyUpPressed || Program.DeviceController.StimState == StimulationState.Off)
									{
										form.SetAudioStimulationPeriod(DocumentForm.FactorSetMode.Inc, 0);
									}
								}
							} else
							{
								ViewOperationEx vop = ViewOperationEx.Activate | ViewOperationEx.ChannelScroll | ViewOperationEx.Backward;
								ew.FirePerformViewOperation(vop, 0, 0, true);
							}
							IsProcessed = true;
						}
						// Set even when nothing above consumed the key, so the next repeat still
						// counts as held.
						KeyUpPressed = true;
					} else
					{
						KeyUpPressed = false;
					}
					break;
				// Mirrors the Up branch, with Dec for stimulation and Forward for channel scroll.
				case Win32.VK.VK_DOWN:
					if (IsDown)
					{
						EEGWindow ew = DockContent as EEGWindow;
						if (ew != null)
						{
							Session Sess = ew.GetBoundSession();
							if (Sess != null)
							{
								int IsNotInputing = 0;
								if (!Sess.Parameters.Inputing || ControlPressed || ShiftPressed || AltPressed)
								{
									IsNotInputing = 1;
								}
								if(IsNotInputing == 0)
								{
									HardwareClassID auxHWClassID = Config.Data.InputDefPar.GetSelectedAuxHardwareClassID(HardwareClassID.UndefinedHardware);
									if (auxHWClassID == HardwareClassID.ILSFlashLS)
									{
										if (!KeyDownPressed || Program.DeviceController.StimState == StimulationState.Off)
										{
											form.SetFlashStimulationFrequency(DocumentForm.FactorSetMode.Dec, 0);
										}
									}
									if (auxHWClassID == HardwareClassID.ILSAudioAudioLS)
									{
										if (!KeyDownPressed || Program.DeviceController.StimState == StimulationState.Off)
										{
											form.SetAudioStimulationPeriod(DocumentForm.FactorSetMode.Dec, 0);
										}
									}
								} else
								{
									ViewOperationEx vop = ViewOperationEx.Activate | ViewOperationEx.ChannelScroll | ViewOperationEx.Forward;
									ew.FirePerformViewOperation(vop, 0, 0, true);
								}
								IsProcessed = true;
							}
						}
						KeyDownPressed = true;
					} else
					{
						KeyDownPressed = false;
					}
					break;
				// Every Space message is consumed, down or up and with or without an EEGWindow, so
				// Space never reaches the shortcut table.
				case Win32.VK.VK_SPACE:
					if (IsDown)
					{
						EEGWindow ew = DockContent as EEGWindow;
						if (ew != null)
						{
							// While the device is busy only the first press acts. It toggles ERP
							// pause/resume if ERP is running; otherwise it reverses flash or audio
							// stimulation, provided the matching start command exists and is
							// enabled.
							if (Program.DeviceController.IsBusy)
							{
								if (!KeySpacePressed && form.IsERPRunning())
								{
									form.ERPPauseResumeCommand(null);
								} else if (!KeySpacePressed)
								{
									HardwareClassID auxHWClassID = Config.Data.InputDefPar.GetSelectedAuxHardwareClassID(HardwareClassID.UndefinedHardware);
									if (auxHWClassID == HardwareClassID.ILSFlashLS)
									{
										// The command is looked up only to test Enabled; the
										// action itself goes through SelectFlashStimProgram with
										// no program and TryReverse.
										cmd = form.controller["FLASHSTART"];
										if (cmd != null && cmd.Enabled)
										{
											form.SelectFlashStimProgram(null, StimulationState.TryReverse);
										}
									} else if (auxHWClassID == HardwareClassID.ILSAudioAudioLS)
									{
										cmd = form.controller["AUDIOSTART"];
										if (cmd != null && cmd.Enabled)
										{
											form.SelectAudioStimProgram(null, StimulationState.TryReverse);
										}
									}
								}
							} else
							{
								// When the device is idle, press sends dashboard button operation
								// 1 with Start, or Stop if Ctrl is held.
								Dashboard.DashButtonCustomAction BtnAction;
								if (ControlPressed)
								{
									BtnAction = Dashboard.DashButtonCustomAction.Stop;
								} else
								{
									BtnAction = Dashboard.DashButtonCustomAction.Start;
								}
								ew.PerformDashButtonOperation(1, BtnAction, false);
							}
						}
						IsProcessed = true;
						KeySpacePressed = true;
					} else
					{
						// Release sends operation -1 when idle. Ctrl is sampled again here, so its
						// state at release decides Start or Stop.
						EEGWindow ew = DockContent as EEGWindow;
						if (ew != null && !Program.DeviceController.IsBusy)
						{
							Dashboard.DashButtonCustomAction BtnAction;
							if (ControlPressed)
							{
								BtnAction = Dashboard.DashButtonCustomAction.Stop;
							} else
							{
								BtnAction = Dashboard.DashButtonCustomAction.Start;
							}
							ew.PerformDashButtonOperation(-1, BtnAction, false);
						}
						IsProcessed = true;
						KeySpacePressed = false;
					}
					break;
				// Acts on key-down with a bound session; if there is no session the key falls
				// through to the shortcut table.
				case Win32.VK.VK_ESCAPE:
					if (IsDown)
					{
						EEGWindow ew = DockContent as EEGWindow;
						if (ew != null)
						{
                            Session sess = ew.GetBoundSession();
							if (sess != null)
							{
								bool Safe = false;
								if (sess.Parameters.Inputing)
								{
									// Safe holds only during input when no lead is zoomed
									// (ActiveLeadZoomed not 1), no lead position is active (index
									// -1) and no operation mode is active. All three must hold
									// before STOP runs.
									Safe = (sess.Parameters.ActiveLeadZoomed != 1) && 
										   (sess.Parameters.ActiveLeadPositionIndex == -1) &&
										   (sess.Parameters.ActiveOperationMode == ViewOperationEx.Nothing);
								}
								if (Safe) 
								{
									cmd = form.controller["STOP"];
									if (cmd != null)
									{
										cmd.Execute();
									}									
								} else
								{
									// Any other state fires a Nothing view operation at the window
									// instead of stopping input.
									ViewOperationEx vop = ViewOperationEx.Nothing;
									ew.FirePerformViewOperation(vop, 0, 0, true);
								}
								IsProcessed = true;
							}
						}
					}
					break;
				case Win32.VK.VK_PRIOR: //Up and down PageUp and PageDown keys are processed by ShortCutCommand as a standard way
					break;
				case Win32.VK.VK_NEXT:
					break;
				// End and Home likewise leave IsProcessed false, so they are handled only if the
				// shortcut table binds them, for example to ViewHome or ViewEnd.
				case Win32.VK.VK_END:
					break;
				case Win32.VK.VK_HOME:
					break;
			}
			if (IsProcessed == false)
			{
				if (IsDown && SCManager != null)
				{
					RibbonUpdateCommandsMode wnd_mode = form.GetUpdateCommandsMode(DockContent);
					// Lookup uses the raw key code and the current modifiers. An ID of 0 means no
					// binding, and the message stays unprocessed.
					ShortCutCommand SCCmd = SCManager.GetCommand(Key, ShiftPressed, ControlPressed, AltPressed);
					if (SCCmd.ID != 0)
					{
						switch(SCCmd.ID)
						{
							// EEGWindow mode is matched by equality and ProcessingWindow by a bit
							// test. If neither matches, the ID is recognized but IsProcessed stays
							// false. The same pattern is used for the next three IDs.
							case CommandID.ViewSpeedInc:
								if (wnd_mode == RibbonUpdateCommandsMode.EEGWindow)
								{
									// Indexed controller lookups without a null check assume the
									// named command is registered; cases that tolerate a missing
									// command test cmd for null and still report the key as
									// processed.
									form.controller["SPEEDINC"].Execute();
									IsProcessed = true;
                                    break;
                                }
                                if ((wnd_mode & RibbonUpdateCommandsMode.ProcessingWindow) > 0)
								{
									form.controller["HSUP"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.ViewSpeedDec:
								if (wnd_mode == RibbonUpdateCommandsMode.EEGWindow)
								{
									form.controller["SPEEDDEC"].Execute();
									IsProcessed = true;
                                    break;
                                }
                                if ((wnd_mode & RibbonUpdateCommandsMode.ProcessingWindow) > 0)
								{
									form.controller["HSDOWN"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.ViewGainInc:
								if (wnd_mode == RibbonUpdateCommandsMode.EEGWindow)
								{
									form.controller["GAININC"].Execute();
									IsProcessed = true;
                                    break;
                                }
                                if ((wnd_mode & RibbonUpdateCommandsMode.ProcessingWindow) > 0)
								{
									form.controller["VSUP"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.ViewGainDec:
								if (wnd_mode == RibbonUpdateCommandsMode.EEGWindow)
								{
									form.controller["GAINDEC"].Execute();
									IsProcessed = true;
                                    break;
                                }
                                if ((wnd_mode & RibbonUpdateCommandsMode.ProcessingWindow) > 0)
								{
									form.controller["VSDOWN"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							// Marker, telescope and select-all commands run only for an EEGWindow;
							// otherwise the key stays unprocessed.
							case CommandID.MarkerLeft:
								if (DockContent is EEGWindow)
								{
									form.controller["MARKERL"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.MarkerRight:
								if (DockContent is EEGWindow)
								{
									form.controller["MARKERR"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.Telescope:
								if (DockContent is EEGWindow)
								{
									form.controller["TELE"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.SelectAll:
								if (DockContent is EEGWindow)
								{
									form.controller["SELECTALL"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							// Copy, copy-to-conclusion and artifact marking require the active
							// content to be a DocumentWindow rather than specifically an
							// EEGWindow.
							case CommandID.CopyToClipboard:
								if (DockContent is DocumentWindow)
								{
									form.controller["COPY"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.CopyToConclusion:
								if (DockContent is DocumentWindow)
								{
									form.controller["COPYTOCONT"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.MarkArtifact:
								if (DockContent is DocumentWindow)
								{
									form.controller["ARTMARK"].Execute();
									IsProcessed = true;
                                    break;
                                }
								break;
							// Runs whatever window is active.
							case CommandID.MarkEpoch:
								cmd = form.controller["EPOCHMARK"];
								cmd.Execute();
								IsProcessed = true;
                                break;
                            // Home/End use Extended, PageUp/PageDown use Page, and Left/Right use
                            // Step, each combined with PostEmulationOperation and a direction.
                            case CommandID.ViewHome:
								if (DockContent is EEGWindow)
								{
									(DockContent as EEGWindow).FirePerformViewOperation(ViewOperationEx.Extended | ViewOperationEx.PostEmulationOperation | ViewOperationEx.Backward, 0, 0, true);
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.ViewEnd:
								if (DockContent is EEGWindow)
								{
									(DockContent as EEGWindow).FirePerformViewOperation(ViewOperationEx.Extended | ViewOperationEx.PostEmulationOperation | ViewOperationEx.Forward, 0, 0, true);
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.ViewPageUp:
								if (DockContent is EEGWindow)
								{
									(DockContent as EEGWindow).FirePerformViewOperation(ViewOperationEx.Page | ViewOperationEx.PostEmulationOperation | ViewOperationEx.Backward, 0, 0, true);
									IsProcessed = true;
                                    break;
                                }
								// In a processing window, PageUp moves the Block parameter by -1
								// and PageDown by +1.
								if (DockContent is ProcessingWindow)
								{
									(DockContent as ProcessingWindow).SetAppearanceParameter(AppearanceParameter.Block, -1, true);
									IsProcessed = true;
                                    break;
								}
								break;
							case CommandID.ViewPageDown:
								if (DockContent is EEGWindow)
								{
									(DockContent as EEGWindow).FirePerformViewOperation(ViewOperationEx.Page | ViewOperationEx.PostEmulationOperation | ViewOperationEx.Forward, 0, 0, true);
									IsProcessed = true;
                                    break;
                                }
								if (DockContent is ProcessingWindow)
								{
									(DockContent as ProcessingWindow).SetAppearanceParameter(AppearanceParameter.Block, 1, true);
									IsProcessed = true;
                                    break;
								}
								break;
							case CommandID.ViewLeft:
								if (DockContent is EEGWindow)
								{
									(DockContent as EEGWindow).FirePerformViewOperation(ViewOperationEx.Step | ViewOperationEx.PostEmulationOperation | ViewOperationEx.Backward, 0, 0, true);
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.ViewRight:
								if (DockContent is EEGWindow)
								{
									(DockContent as EEGWindow).FirePerformViewOperation(ViewOperationEx.Step | ViewOperationEx.PostEmulationOperation | ViewOperationEx.Forward, 0, 0, true);
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.InputTest:
								if (DockContent is EEGWindow)
								{
									cmd = form.controller["TEST"];
									if (cmd != null)
									{
										cmd.Execute();
									}
									IsProcessed = true;
                                    break;
                                }
								break;
							// Not tied to a window type: the key is consumed even when the named
							// command is absent.
							case CommandID.ImpedanceWindow:
								cmd = form.controller["IMP"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.InputImpedance_:
								cmd = form.controller["IMP_MON"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.InputStart:
								if (DockContent is EEGWindow)
								{
									cmd = form.controller["MON"];
									if (cmd != null)
									{
										cmd.Execute();
									}
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.InputRecord:
								if (DockContent is EEGWindow)
								{
									cmd = form.controller["REC"];
									if (cmd != null)
									{
										cmd.Execute();
									}
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.InputReview:
								if (DockContent is EEGWindow)
								{
									cmd = form.controller["REVIEW"];
									if (cmd != null)
									{
										cmd.Execute();
									}
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.MeasurePanel:
								cmd = form.controller["P_MSR"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.OpenDataBase:
								cmd = form.controller["DATABASE"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.DocumentOpen:
								form.controller["OPENDOC"].Execute();
								IsProcessed = true;
                                break;
                            case CommandID.DocumentCreate:
								cmd = form.controller["CREATEDOC"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.DocumentClose:
								cmd = form.controller["CLOSEDOC"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.DocumentCopy:
								cmd = form.controller["COPYDOC"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.CalcMeasurement:
								cmd = form.controller["MEASURE"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            // The four calculation IDs are handed to DispatchShortCutCommand like
                            // unlisted IDs and always consumed.
                            case CommandID.CalcSpectrum:
								DispatchShortCutCommand(SCCmd, form);
								IsProcessed = true;
								break;
							case CommandID.CalcIndices:
								DispatchShortCutCommand(SCCmd, form);
								IsProcessed = true;
								break;
							case CommandID.CalcMapping:
								DispatchShortCutCommand(SCCmd, form);
								IsProcessed = true;
								break;
							case CommandID.CalcTrends:
								DispatchShortCutCommand(SCCmd, form);
								IsProcessed = true;
								break;
							case CommandID.VideoMarkerSwitch:
								cmd = form.controller["VID_MARKER"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.ConclusionTemplate:
								cmd = form.controller["CONC_TPL"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.AutoDescription:
								cmd = form.controller["CONCL_AUTODESC"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.Print:
								cmd = form.controller["PRINT"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.QuickPrint:
								// Quick print reuses the PRINT command, passing "quick" as its
								// argument.
								cmd = form.controller["PRINT"];
								if (cmd != null)
								{
									cmd.Execute("quick");
								}
								IsProcessed = true;
                                break;
                            // Consumed with no action, so this key never reaches
                            // DispatchShortCutCommand; Debug1 and Debug2 behave the same.
                            case CommandID.SwitchTriggerServer:
								IsProcessed = true;
                                break;
                            case CommandID.OptionsDevices:
								form.ShowHardwareOptions();
								IsProcessed = true;
                                break;
                            case CommandID.Refresh:
								// For an EEGWindow, a busy device reloads review data and an idle
								// one does a full plot, dashboard and derivations update. A
								// processing window recalculates instead.
								if (DockContent is EEGWindow)
								{
									EEGWindow ew = DockContent as EEGWindow;
									if (Program.DeviceController.IsBusy)
									{
										form.UpdateReviewData();
									} else
									{
										ew.ComplexUpdate(PlotViewUpdateMode.PlotDataUpdate, DashboardUpdateMode.All, DerivationsUpdateMode.All);
									}
									IsProcessed = true;
                                    break;
                                }
								if (DockContent is ProcessingWindow)
								{
									cmd = form.controller["RECALC"];
									if (cmd != null)
									{
										cmd.Execute();
									}
									IsProcessed = true;
                                    break;
                                }
								break;
							case CommandID.Calibrate:
								cmd = form.controller["CAL"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.Help:
								cmd = form.controller["HELP"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.ShowVideo1:
								cmd = form.controller["VID_WND1"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.ShowVideo2:
								cmd = form.controller["VID_WND2"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.Quit:
								cmd = form.controller["EXIT"];
								if (cmd != null)
								{
									cmd.Execute();
								}
								IsProcessed = true;
                                break;
                            case CommandID.Debug1:
								IsProcessed = true;
                                break;
                            case CommandID.Debug2:
								IsProcessed = true;
                                break;
                            default:
								// Every other bound ID goes to DispatchShortCutCommand and is
								// marked processed whether or not that method acted.
								DispatchShortCutCommand(SCCmd, form);
								IsProcessed = true;
                                break;
                        }
					}
				}
			}
			// Zeroed for every message handled here; the return value, not Result, tells the
			// caller whether the key was used.
			m.Result = new IntPtr(0);
			return IsProcessed;
		}

		/// <summary>
		/// Rebuilds the shortcut key and modifier state from the bound command, then finds the
		/// library item in the matching program-wide list that carries the same shortcut. Each kind
		/// is gated by the form's corresponding External enable flag, and IDs without a case do
		/// nothing.
		/// </summary>
		private void DispatchShortCutCommand(ShortCutCommand Command, DocumentForm form)
		{
			ShortCutStruct sc = new ShortCutStruct(Command.KeyCode, Command.ShiftState, Command.ControlState, Command.AltState);
			switch(Command.ID)
			{
				case CommandID.SelectMontage:
					if (form.MontageSelectEnabled_External)
					{
						ViewComposite vc = Program.MontageList.GetLibraryItem_ByShortCut(sc);
						if (vc != null)
						{
							form.SelectMontage(vc, true, null);
						}
					}
					break;
				// Entry requires at least one install flag, and the found template must match an
				// enabled one; for example, a Probe template is ignored when only label install is
				// enabled.
				case CommandID.SelectOccurrence:
					if (form.ProbeInstallEnabled_External || form.LabelInstallEnabled_External)
					{
						OccurrenceTemplate ot = Program.OccurrenceTemplateList.GetLibraryItem_ByShortCut(sc);
						if (ot != null && 
							((ot.GlobalType == GlobalOccurrenceType.Probe && form.ProbeInstallEnabled_External) || 
							(ot.GlobalType == GlobalOccurrenceType.Label && form.LabelInstallEnabled_External)
							))
						{
							form.ProcessOccurrenceTemplate(ot, OccurrenceTemplateSource.Scheme, LabelInstallMode.EpochValid);
						}
					}
					break;
				case CommandID.SelectFlashProg:
					if (form.FlashStimulationEnabled_External)
					{
						FlashStimProgram sp = Program.FlashStimProgList.GetLibraryItem_ByShortCut(sc);
						if (sp != null)
						{
							form.SelectFlashStimProgram(sp, StimulationState.TryReverse);
						}
					}
					break;
				case CommandID.SelectPlugIn:
					// Plug-in launch has no form-side enable check.
					PlugInDescription pid = Program.PlugInDescriptionList.GetLibraryItem_ByShortCut(sc);
					if (pid != null)
                    {
						PlugInManager.Launch(form, pid);
					}
					break;
				// All ten stage IDs share one call, passing the ID itself to identify the stage.
				case CommandID.SelectSleepStage1:
				case CommandID.SelectSleepStage2:
				case CommandID.SelectSleepStage3:
				case CommandID.SelectSleepStage4:
				case CommandID.SelectSleepStage5:
				case CommandID.SelectSleepStage6:
				case CommandID.SelectSleepStage7:
				case CommandID.SelectSleepStage8:
				case CommandID.SelectSleepStage9:
				case CommandID.SelectSleepStage0:
					form.ManualMarkSleepStage(null, Command.ID);
					break;
				case CommandID.SelectConclusion:
					ConclusionTemplate con = Program.ConclusionTemplateList.GetLibraryItem_ByShortCut(sc);
					if (con != null)
					{
						form.SelectConclusionTemplate(con);
					}
					break;
			}
		}

		/// <summary>
		/// Zeroes Result, decodes delta and modifiers from WParam, then acts on the active EEG or
		/// processing window. Nothing is returned; a dashboard that claims the wheel ends
		/// processing early.
		/// </summary>
		public void ProcessMouseWheelMessage(ref Message m, DocumentForm form)
		{
			// Do not allow the DefWndProc to handle the message.
			m.Result = new IntPtr(0);
			// The high word of WParam is the signed wheel delta. For example, a high word of
			// 0xFF88 becomes -120 (one notch toward the user), and 0x0078 becomes +120.
			int TheDelta = (short)(((m.WParam.ToInt64() & 0xFFFF0000) & 0xFFFFFFFF) >> 16);
			// Equality on the low four key-state bits (left button, right button, Shift, Ctrl)
			// means each flag is true only when that key alone is held; Ctrl+Shift leaves both
			// false.
			bool ControlPressed = ((m.WParam.ToInt64() & 0xF) == 0x8);
			bool ShiftPressed = ((m.WParam.ToInt64() & 0xF) == 0x4);
			IDockContent DockContent = form.ActiveDocumentWindow;
			RibbonUpdateCommandsMode wnd_mode = form.GetUpdateCommandsMode(DockContent);
			if (wnd_mode == RibbonUpdateCommandsMode.EEGWindow)
			{
				EEGWindow ew = DockContent as EEGWindow;
				if (ew != null)
				{
					if (ew.DashBoardProcessesWheel(TheDelta, ControlPressed, ShiftPressed))
					{
						return; 
					}
					// Ctrl switches from the primary to the secondary configured wheel mode.
					MouseWheelModeAction primode = Config.Data.PlotPar.PrimaryMouseWheelMode;
					if (ControlPressed)
					{
						primode = Config.Data.PlotPar.SecondaryMouseWheelMode;
					}
					// The mode's inversion entry flips the sense. With inversion 0, delta +120
					// counts as up; with inversion 1, only a negative delta does. Any other stored
					// value makes it never up.
					bool DirectionIsUp = ((Config.Data.PlotPar.MouseWheelInverted[(int)primode] == 0) && (TheDelta > 0)) ||  
															 ((Config.Data.PlotPar.MouseWheelInverted[(int)primode] == 1) && (TheDelta < 0));
					if (primode == MouseWheelModeAction.Gain)
					{
						if (DirectionIsUp) 
						{
							form.controller["GAININC"].Execute();
						} else 
						{
							form.controller["GAINDEC"].Execute();
						}
					} else if (primode == MouseWheelModeAction.Speed) 
					{
						form.TerminateMediaPlayback();
						ViewOperationEx vop = ViewOperationEx.Forward;
						if (DirectionIsUp)
						{
							vop = ViewOperationEx.Backward;
						}
						(DockContent as EEGWindow).FirePerformViewOperation(vop | ViewOperationEx.Scroll | ViewOperationEx.Page, 1, 0, true);
					}
					// Harmonic Zoom
					if (primode == MouseWheelModeAction.Zoom)
					{
						ViewOperationEx vop = ViewOperationEx.Forward;
						if (DirectionIsUp)
						{
							vop = ViewOperationEx.Backward;
						}
						(DockContent as EEGWindow).FirePerformViewOperation(vop | ViewOperationEx.PostEmulationOperation | ViewOperationEx.HarmonicMultiplyUsed, 1, 0, true);
					}
				}
			}
			// Gain changes go to the active processing content, while block changes need the
			// active docked window itself to be a ProcessingWindow.
			if ((wnd_mode & RibbonUpdateCommandsMode.ProcessingWindow) > 0)
			{
				IProcessingDockContent pdc = form.ActiveProcessingContent as IProcessingDockContent;
				if (pdc != null)
				{
					bool dirdown = TheDelta > 0;
					// Converts to whole notches: ±120 becomes ±1 and 240 becomes 2, while a finer
					// delta such as 60 truncates to 0. The signed count is passed as the step.
					TheDelta /= 120;
					if (!ControlPressed)
					{
						if (dirdown)
						{
							// VSUP/VSDOWN are used only as enablement gates; the gain change
							// itself goes straight to SetAppearanceParameter.
							Command cmd = form.controller["VSUP"];
							if (cmd != null && cmd.Enabled)
							{
								pdc.SetAppearanceParameter(AppearanceParameter.Gain, TheDelta, true);
							}
						} else
						{
							Command cmd = form.controller["VSDOWN"];
							if (cmd != null && cmd.Enabled)
							{
								pdc.SetAppearanceParameter(AppearanceParameter.Gain, TheDelta, true);
							}
						}
					} else
					{
						ProcessingWindow pw = DockContent as ProcessingWindow;
						if (pw != null)
						{
							if (dirdown)
							{
								pw.SetAppearanceParameter(AppearanceParameter.Block, TheDelta, true);
							} else
							{
								pw.SetAppearanceParameter(AppearanceParameter.Block, TheDelta, true);
							}
						}
					}
				}
			}
            
		}


		/// <summary>
		/// Reports true for every key or wheel message whether or not it was acted on, and false
		/// for any other message, so the caller can tell which messages were routed here.
		/// </summary>
		public static bool TryToProcessKeyboardOrWheelMessage(DocumentForm ParentDocForm, Message m)
		{
			switch (m.Msg)
			{
				case Win32.WM_KEYDOWN:
				case Win32.WM_SYSKEYDOWN:
				case Win32.WM_KEYUP:
				case Win32.WM_SYSKEYUP:
				{
					Program.KeyManager.ProcessMessageForForm(ref m, ParentDocForm);
					return true;
				}
                case Win32.WM_MOUSEWHEEL:
                {
					Program.KeyManager.ProcessMouseWheelMessage(ref m, ParentDocForm);
					return true;
				}
			}
			return false;
		}
	}
}
