/*
 * Keeps a set of per-channel signal definitions keyed by UID and fills each one's data buffer with
 * a block of synthetic samples. Callers register parameters through the AddSignalParameters
 * overloads, call Generate with a sample count, then read channels through GetData_. For EEG-typed
 * UIDs, GetData_ can subtract or average reference channels. Each SignalParameters keeps its phase
 * x, its Count and its sweep state between Generate calls, so successive blocks continue the same
 * waveform. IndexList maps a UID's integer value to its position in plist and is rebuilt after
 * every successful add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Ralvidor.Essentials
{
	public class SignalGenerator
	{
		/// <summary>
		/// Registered parameters in insertion order. IndexList slots are indexed by (int)UID and
		/// hold a position in plist, or -1 when that UID is unregistered.
		/// </summary>
		List<SignalParameters> plist;
		int[] IndexList=null;
		/// <summary>
		/// Uses the IndexList table when it exists and bounds-checks both the UID value and the
		/// stored position. It returns null for any UID that is not registered.
		/// </summary>
		SignalParameters GetSignalParameters(UID uid)
		{
			SignalParameters result = null;
			if (IndexList != null)
			{
				int index = (int)uid;
				if (index >= 0 && index < IndexList.Length)
				{
					int i = IndexList[index];
					if (i >= 0 && i < plist.Count)
					{
						result = plist[i];
					}
				}
			}
			else
			{
				// This linear scan is reached only while IndexList has not yet been built, which
				// is before the first successful add.
				foreach (var item in plist) {if (item.uid == uid) {result = item; break;}}
			}
			return result;
		}
		Random rnd = null;
		private double SamplingFrequency = 0;
		/// <summary>
		/// The block size from the last Generate call; GetData_ uses it to size the zero buffer it
		/// returns for unknown UIDs.
		/// </summary>
		private int Count = 0;
		public SignalGenerator(double SamplingFrequency)
		{
			this.SamplingFrequency = SamplingFrequency;
			plist = new List<SignalParameters>();
			rnd = new Random();
		}
		/// <summary>
		/// Sizes the table one past the largest registered UID value, with UID.RF as the starting
		/// maximum. For example, if the largest value is 7 and exceeds RF, the table gets 8 slots.
		/// Each slot is -1 except those of registered UIDs, which hold their plist index.
		/// </summary>
		void RecalcualteIndices()
		{
			if (plist == null) return;
			if (plist.Count == 0) return;
			UID maxUID = UID.RF;
			foreach (var item in plist)
			{
				if (item.uid > maxUID) maxUID = item.uid;
			}
			int len = 1 + (int)maxUID;
			if (len > 0)
			{
				IndexList = new int[len];
				for (int i = 0; i < IndexList.Length; i++) IndexList[i] = -1;
				for (int i = 0; i < plist.Count; i++) IndexList[(int)plist[i].uid] = i;
			}
		}
		/// <summary>
		/// A second registration of an already-present UID is silently dropped and the earlier
		/// parameters stay in effect. The overloads that return the new object may therefore hand
		/// back one that is not in plist.
		/// </summary>
		public void AddSignalParameters(SignalParameters Params)
		{
			SignalParameters sp = GetSignalParameters(Params.uid);
			if (sp == null) 
			{
				plist.Add(Params);
				RecalcualteIndices();
			}
		}
		public void AddSignalParameters(UID uid, SignalForm Form, double Frequency, double Amp, double Shift)
		{
			AddSignalParameters(new SignalParameters(uid, Form, Frequency, Amp, Shift, false));
		}
		/// <summary>
		/// The Variable flag is true here, so Sin sweeps between the two frequencies and Impulse
		/// uses its randomized branch.
		/// </summary>
		public SignalParameters AddSignalParameters(UID uid, SignalForm Form, double Frequency1, double Frequency2, double Amp, double Shift)
		{
			SignalParameters result = new SignalParameters(uid, Form, Frequency1, Frequency2, Amp, Shift, true);
			AddSignalParameters(result);
			return result;
		}
		public SignalParameters AddSignalParameters(UID uid, SignalForm Form, double Frequency1, double Frequency2, double Amp, double Shift, double PeriodShiftPercent)
		{
			SignalParameters result = new SignalParameters(uid, Form, Frequency1, Frequency2, Amp, Shift, true);
			result.PeriodShiftPercent = PeriodShiftPercent;
			AddSignalParameters(result);
			return result;
		}
		/// <summary>
		/// The phase and counters live on each SignalParameters, so calling Generate again
		/// continues from where the previous block stopped. Data arrays are reused when their
		/// length already equals Count.
		/// </summary>
		public void Generate(int Count)
		{
			this.Count = Count;
			bool update = true;
			foreach (SignalParameters par in plist)
			{
				// CurrentStep is the phase increment per sample that GetPeriod1 derives from the
				// sampling rate.
				double CurrentStep = par.GetPeriod1(SamplingFrequency);
				if ((par.data == null) || (par.data.Length != Count)) par.data = new double[Count];
				switch (par.Form)
				{
					case SignalForm.None:
						for (int i = 0; i < Count; i++)
						{
							par.data[i] = (0);
						}
						break;
					case SignalForm.Level:
						for (int i = 0; i < Count; i++)
						{
							par.data[i] = (par.Amp);
						}
						break;
					case SignalForm.Sin:
						if (par.Variable == false)
						{
							for (int i = 0; i < Count; i++)
							{
								double val = par.Amp * Math.Sin(par.x);
								if (update) par.x += CurrentStep;
								val += par.Shift;
								par.data[i] = (val);
							}
						}
						else
						{
							double Period2 = par.GetPeriod2(SamplingFrequency);
							for (int i = 0; i < Count; i++)
							{
								double val = par.Amp * Math.Sin(par.x);
								if (update)
								{
									// Linear blend of the two steps. For example, CurrentStep 0.1,
									// Period2 0.3 and a percent of 0.5 give a step of 0.2. The
									// percent moves by a fixed amount each sample and reverses
									// direction at 1 and below 0, so the step sweeps back and
									// forth.
									double NewStep = (Period2 - CurrentStep) * par.PeriodShiftPercent + CurrentStep;
									if (par.PeriodShiftDirection > 0)
									{
										par.PeriodShiftPercent += 0.0007;
										if (par.PeriodShiftPercent >= 1) par.PeriodShiftDirection = -1;
									}
									else
									{
										par.PeriodShiftPercent -= 0.0007;
										if (par.PeriodShiftPercent < 0) par.PeriodShiftDirection = 1;
									}
									par.x += NewStep;
								}

								val += par.Shift;
								par.data[i] = (val);
							}
						}
						break;
					case SignalForm.Square:
						for (int i = 0; i < Count; i++)
						{
							double val = (Math.Cos(par.x) * 10);
							if (update) par.x += CurrentStep;
							// Only the sign of the cosine matters; a zero value maps to +Amp.
							if (val >= 0) val = par.Amp; else val = -par.Amp;
							par.data[i] = (val);
						}
						break;
					case SignalForm.Triangle:
						break;
					case SignalForm.Impulse:
						if (par.Variable == false)
						{
							for (int i = 0; i < Count; i++)
							{
								double val = Math.Cos(par.x) * 10;
								// Only phases near the cosine peak pass this threshold, which
								// yields short pulses of height Amp once per cycle.
								if (val > 9.8) val = par.Amp; else val = 0;
								if (update) par.x += CurrentStep;
								par.data[i] = (val);
							}
						}
						else
						{
							for (int i = 0; i < Count; i++)
							{
								double val = Math.Cos(par.x) * 10;
								if (val > 9.9) val = par.Amp; else val = 0;
								// rnd.Next(1000) gives 0 to 999; subtracting 500 and dividing by 5
								// adds an offset in the range -100 to 99.8 to every sample.
								double shift = (rnd.Next(1000) - 500.0)/5;
								val = val + shift;
								double step = 0;
								
								if (update) par.x += CurrentStep + step;
								par.data[i] = (val);
							}
						}
						break;
					
					case SignalForm.Saw:
						for (int i = 0; i < Count; i++)
						{
							// The output is the phase itself plus Shift. Because the phase jumps
							// to -Amp once it exceeds Amp, it ramps repeatedly from -Amp up to
							// about Amp.
							double val = par.x;
							if (update) par.x += CurrentStep;
							if (par.x > par.Amp) par.x = -par.Amp;
							val += par.Shift;
							par.data[i] = (val);
						}
						break;
					case SignalForm.WideImpulse:
						break;
					case SignalForm.PositiveImpulse:
						for (int i = 0; i < Count; i++)
						{
							double val = Math.Sin(par.x) * 10;
							if (val > 8) val = (float)(par.Amp * 2); else val = 0;
							if (update) par.x += CurrentStep;
							par.data[i] = (val);
						}
						break;
					case SignalForm.Mixture:
						break;
					case SignalForm.Random:
						for (int i = 0; i < Count; i++)
						{
							// Amp is truncated to int. For example, Amp 50 gives Next(100), so
							// values run from -50 to 49.
							double val = (rnd.Next((int)(par.Amp * 2)) - par.Amp);
							par.data[i] = (val);
						}
						break;
					case SignalForm.Delta:
						for (int i = 0; i < Count; i++)
						{
							double val = Math.Cos(par.x) * 1000;
							// par.Count counts samples within a cycle; Amp is emitted only when it
							// is 0. With a 250 Hz sampling rate and Frequency1 of 10, one spike
							// appears every 25 samples.
							if (par.Count == 0) val = (float)par.Amp; else val = 0;
							par.Count++;
							if (par.Count >= SamplingFrequency/par.Frequency1) par.Count = 0;
							if (update) par.x += CurrentStep;
							par.data[i] = (val);
						}
						break;
					
					case SignalForm.RandomDelta:
						break;
					case SignalForm.RandomEvent:
						for (int i = 0; i < Count; i++)
						{
							// Each sample has a 1 in 150 chance of carrying an event value; all
							// other samples are 0.
							if (rnd.Next(150) == 5)
							{
								Int16 val = (Int16)rnd.Next(65536);
								par.data[i] = (val);
							}
							else
								par.data[i] = (0);
						}
						break;
					default:
						for (int i = 0; i < Count; i++)
						{
							par.data[i] = (0);
						}
						break;
				}
			}
		}
		enum RefProcessMode{None, Add, Substruct, Generated}
		/// <summary>
		/// Unknown UIDs yield a zero buffer of the last Count. With AADIFF, the Left or Right
		/// alignment picks A1_ACT or A2_ACT; any other alignment leaves no reference, so the raw
		/// data is returned. AARF averages A1_ACT and A2_ACT sample by sample. Any other ref_uid
		/// uses that channel's own data.
		/// </summary>
		public double[] GetData_(UID uid, UID ref_uid, GenericAlign Align = GenericAlign.None)
		{
			SignalParameters sp = GetSignalParameters(uid);
			if (sp == null) {sp = new SignalParameters(UID.NOP, SignalForm.None, 0 , 0, 0, false); sp.data = new double[Count];}
			RefProcessMode mode = RefProcessMode.Substruct;
			double[] refs = null;

			if ((ref_uid != UID.NOP) && (UIDDefaultsEx.GetType(uid) == UTID.EEG))
			{
				if (ref_uid == UID.AADIFF)
				{
					if (Align == GenericAlign.Left)
					{
						SignalParameters sp_ref = GetSignalParameters(UID.A1_ACT);
						if (sp_ref != null) refs = sp_ref.data;
						mode = RefProcessMode.Substruct;
					}
					else if (Align == GenericAlign.Right)
					{
						SignalParameters sp_ref = GetSignalParameters(UID.A2_ACT);
						if (sp_ref != null) refs = sp_ref.data;
						mode = RefProcessMode.Substruct;
					}
				}
				else
				if (ref_uid == UID.AARF)
				{
					SignalParameters sp_ref1 = GetSignalParameters(UID.A1_ACT);
					SignalParameters sp_ref2 = GetSignalParameters(UID.A2_ACT);
					if ((sp_ref1 != null) && (sp_ref2 != null))
					{
						int len = sp_ref1.data.Length;
						refs = new double[len];
						for (int i = 0; i < len; i++) refs[i] = (sp_ref1.data[i] + sp_ref2.data[i])/2;
					}
				}
				else
				{
					SignalParameters sp_ref = GetSignalParameters(ref_uid);
					if (sp_ref != null) refs = sp_ref.data;
				}
				
				// A channel referenced against itself is copied unchanged rather than zeroed.
				if (ref_uid == uid) mode = RefProcessMode.None;
			}
			
			// When A1_ACT and A2_ACT are both registered, the AADIFF channel itself is synthesized
			// as A1_ACT minus A2_ACT, regardless of any reference. Mode ends as Generated, so the
			// channel's own data is ignored.
			if (uid == UID.AADIFF && GetSignalParameters(UID.A1_ACT) != null && GetSignalParameters(UID.A2_ACT) != null)
			{
				SignalParameters sp_ref = GetSignalParameters(UID.A1_ACT);
				refs = new double[sp_ref.data.Length];
				for (int i = 0; i < sp.data.Length; i++) {refs[i] = (sp_ref.data[i]);}
				mode = RefProcessMode.Substruct;
				sp_ref = GetSignalParameters(UID.A2_ACT);
				for (int i = 0; i < sp.data.Length; i++) {refs[i] -= (sp_ref.data[i]);}
				mode = RefProcessMode.Generated;
			}
			
			// With a usable reference a new array is returned. Otherwise sp.data itself is
			// returned, and the next Generate call overwrites that array in place.
			if (refs != null)
			if (refs.Length != 0)
			{
				double[] result = new double[sp.data.Length];
				if ((refs != null) && (mode != RefProcessMode.None))
				{
					if (mode == RefProcessMode.Substruct)
					{
						for (int i = 0; i < sp.data.Length; i++) result[i] = sp.data[i] - refs[i];
					}
					else
						if (mode == RefProcessMode.Add)
					{
						for (int i = 0; i < sp.data.Length; i++) result[i] = sp.data[i] + refs[i];
					}
					else
					if (mode == RefProcessMode.Generated)
					{
						for (int i = 0; i < sp.data.Length; i++) result[i] = refs[i];
					}
					
				}
				else
				{
					for (int i = 0; i < sp.data.Length; i++) result[i] = sp.data[i];
				}
				return result;
			}
			
			return sp.data;
		}
		
		
		/// <summary>
		/// Maps the processing mode to a base UID; modes not listed give UID.NOP. The auxiliary,
		/// A1, A2 and custom modes set match. When UseLogical is false and an electrode list is
		/// given, those modes translate the logical UID to the electrode's PhysicalUID.
		/// </summary>
		public UID GetRefModeUID(List<Electrode> electrodeList, ReferentOperationMode RefMode, bool UseLogical)
		{
			UID uid = UID.NOP;
			UID baseuid = UID.NOP;
			bool match = false;
			
			switch (RefMode.ProcessingMode())
			{	
				case ReferentOperationMode.Grounded: 
					baseuid = UID.N_REF;
					break;
				case ReferentOperationMode.Joined:
					baseuid = UID.RF;
					break;
				case ReferentOperationMode.RefElectrode:
					baseuid = UID.RF;
					break;
				case ReferentOperationMode.RefAuxElectrode:
					baseuid = UID.BIO1;
					match = true;
					break;
				case ReferentOperationMode.A1Electrode:
					baseuid = UID.A1_ACT;
					match = true;
					break;
				case ReferentOperationMode.A2Electrode:
					baseuid = UID.A2_ACT;
					match = true;
					break;
				case ReferentOperationMode.LinkedElectrodes:
					baseuid = UID.AARF;
					break;
				case ReferentOperationMode.LinkedElectrodesEx:
					baseuid = UID.AARF;
					break;
				case ReferentOperationMode.LinkedCH2CH4:
					baseuid = UID.AARF;
					break;
				case ReferentOperationMode.Separated:
					baseuid = UID.AADIFF;
					break;
				case ReferentOperationMode.CustomElectrode:
					baseuid = RefMode.GetUID();
					match = true;
					break;
			}
			
			if (!UseLogical && match)
			{
				if (electrodeList != null)
				{
					Electrode obj = Electrode.GetElectrodeInstanceForLogical(electrodeList, baseuid, true);
					uid = obj.PhysicalUID;
				}
				else
					uid = baseuid;
			}
			else
			{
				uid = baseuid;
			}
			return uid;
		}
	}
}
