/*
 * Translates a raw event word into output bits and keeps selected events present for a set number
 * of further calls after they appear. GetData maps each input bit to its output bit. It passes
 * button, video, external sync and MK2-only audio events to Add, which opens or renews an
 * EventSpread entry. Spread then ORs in the DataEvent values of enabled entries and counts each
 * entry down once per call until it is removed. _SpreadEventsActive mirrors the set of live
 * entries, so Spread runs only while one exists.
 */
using Ralvidor.Essentials.Smart;
using System.Collections.Generic;

namespace Ralvidor.Essentials.Format.Smart
{
	/// <summary>
	/// удлинение событий на заданное число отсчетов
	/// </summary>
	public class DataEventSpreader
	{
		List<EventSpread> list;
		private int SpreadTickCount = 10;
		/// <summary>
		/// Bitmask of the DataEvent values that currently have a live entry.
		/// </summary>
		int _SpreadEventsActive = 0;


		public DataEventSpreader(int SamplingFrequency, int SpreadValuePercent = 5)
		{
			// Integer arithmetic: 500 Hz at 5 percent gives 25 ticks, and 10 Hz gives 0.
			SpreadTickCount = SpreadValuePercent * SamplingFrequency / 100;
			list = new List<EventSpread>();
		}

		private EventSpread GetEventSpread(DataEvent Event)
		{
			foreach (EventSpread item in list)
			{
				if (item.Event == Event)
				{
					return item;
				}
			}
			return null;
		}

		private void Add(DataEvent Event)
		{
			EventSpread eventSpread = null;
			eventSpread = GetEventSpread(Event);
			if (eventSpread != null)
			{
				if (eventSpread.Enabled)
				{
					// RemainTicks is one below full only when the event comes again on the call
					// right after its entry was opened or renewed, meaning it is being held. With
					// 25 ticks, the first call opens the entry at 25, Spread leaves 24, and a
					// second hit disables it. A disabled entry is never renewed; it runs out and
					// is removed, and a still-held event then opens a fresh entry.
					if (eventSpread.RemainTicks == (SpreadTickCount - 1))
					{
						eventSpread.Enabled = false;
					}
					else
					{
						eventSpread.Extend(SpreadTickCount);
					}
				}
			}
			else
			{
				list.Add(new EventSpread(Event, SpreadTickCount));
				_SpreadEventsActive |= (int)Event;
			}
		}

		private void Remove(DataEvent Event)
		{
			list.RemoveAll(x => x.Event == Event);
			_SpreadEventsActive &= ~((int)Event);
		}

		private int Spread()
		{
			int res = 0;
			List<EventSpread> outlist = null;
			foreach (EventSpread item in list)
			{
				if (item.Enabled)
				{
					res |= (int)item.Event;
				}
				if (item.Decrement())
				{
					if (outlist == null)
						outlist = new List<EventSpread>();
					outlist.Add(item);
				}
			}
			// Removal waits until the loop ends because changing list while enumerating it throws
			// InvalidOperationException.
			if (outlist != null)
			{
				foreach (EventSpread item in outlist)
				{
					Remove(item.Event);
				}
			}
			return res;
		}

		public int GetData(int eventdata)
		{
			int result = 0;

			if (eventdata != 0)
			{
				if ((eventdata & 0x08000000) > 0)
				{
					result |= 2;
					Add(DataEvent.UserButton1);
				}
				if ((eventdata & 0x04000000) > 0)
				{
					result |= 4;
					Add(DataEvent.UserButton2);
				}
				if ((eventdata & 0x02000000) > 0)
				{
					result |= 8;
					Add(DataEvent.UserButton3);
				}
				if ((eventdata & 0x01000000) > 0)
				{
					result |= 16;
					Add(DataEvent.UserButton4);
				}
				if ((eventdata & 0x00080000) > 0)
				{
					result |= 1 << 20;
					Add(DataEvent.UserButton5);
				}
				if ((eventdata & 0x00040000) > 0)
				{
					result |= 1 << 21;
					Add(DataEvent.UserButton6);
				}
				if ((eventdata & 0x00020000) > 0)
				{
					result |= 1 << 22;
					Add(DataEvent.UserButton7);
				}
				if ((eventdata & 0x00010000) > 0)
				{
					result |= 1 << 23;
					Add(DataEvent.UserButton8);
				}
				// MK1 alone sets bits 10 and 11, and both together set bit 8. MK2 alone sets bit
				// 14 and spreads EventAudio.
				if ((eventdata & ((int)(DataEvent.MK1 | DataEvent.MK2))) > 0)
				{
					if ((eventdata & ((int)(DataEvent.MK1 | DataEvent.MK2))) == ((int)DataEvent.MK1))
					{
						result |= (3 << 10);
					}
					else if ((eventdata & ((int)(DataEvent.MK1 | DataEvent.MK2))) == ((int)(DataEvent.MK1 | DataEvent.MK2)))
					{
						result |= 1 << 8;
					}
					if ((eventdata & ((int)(DataEvent.MK1 | DataEvent.MK2))) == ((int)DataEvent.MK2))
					{
						result |= 1 << 14;
						Add(DataEvent.EventAudio);
					}
				}
				if ((eventdata & ((int)(DataEvent.EvFlash))) > 0)
				{
					result |= (1 << 0);
				}
				if ((eventdata & ((uint)(DataEvent.EvVideo))) > 0)
				{
					result |= (1 << 7);
					Add(DataEvent.EventVideo);
				}
				if ((eventdata & ((int)DataEvent.EvEnternalSync)) > 0)
				{
					result |= (1 << 15);
					Add(DataEvent.EventEnternalSync);
				}
			}
			// Spread runs on every call while entries live, including calls with no new events, so
			// an enabled event keeps showing after its input bit goes away.
			if (_SpreadEventsActive != 0)
			{
				result |= Spread();
			}
			return result;
		}




		class EventSpread
		{
			public DataEvent Event { get; private set; } = DataEvent.None;
			public int RemainTicks { get; set; } = 0;
			public bool Enabled = true;		// кнопка на пульте нажатым не находится - мы удлиняем событие
			public EventSpread(DataEvent Event, int RemainTicks)
			{
				this.Event = Event;
				this.RemainTicks = RemainTicks;
			}

			/// <summary>
			/// Returns true only when the count reaches exactly zero.
			/// </summary>
			public bool Decrement()
			{
				RemainTicks--;
				return (RemainTicks == 0);
			}

			public void Extend( int RemainTicks)
			{
				this.RemainTicks = RemainTicks;
			}

			public override string ToString()
			{
				return ((int)Event).ToString("X8") + "  " + RemainTicks.ToString();
			}



		}











	}
}
