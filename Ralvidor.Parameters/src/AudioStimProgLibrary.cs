/*
 * Keeps a library of AudioStimProgram items whose built-in service programs are generated in code
 * rather than loaded. GenerateServiceItem builds the manual and test programs from fixed impulse
 * settings. PostRescan requests the manual item after a rescan, and Restore drops it and requests
 * it again. Compare checks two programs field by field and returns 0 on a match, or a distinct
 * code for the first difference it finds.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Audio;

namespace Ralvidor.Parameters
{
	public class AudioStimProgLibrary : LibraryBase<AudioStimProgram>
	{
    /// <summary>
    /// Service ID of the one-entry program; GenerateServiceItem falls back to it for an empty ID,
    /// and it is the only item PostRescan and Restore request.
    /// </summary>
    public const string Program_Manual = "manual";
		/// <summary>
		/// Service ID of the four-entry program; nothing in this class requests it.
		/// </summary>
		public const string ProgramTest = "test";

		public AudioStimProgLibrary()
			: base()
		{
			Version = 100;
			DefaultThumbnailName = null;
			CommandID = LibraryCommandID.Audio;
		}

		public override bool PostRescan(LibrarySortMode SortMode)
		{
			// With no library path, or with the library disabled, the rescan returns false and the
			// manual item is not requested.
			if (string.IsNullOrEmpty(BaseLibraryPath))
				return (false);

			if (!Enabled) return (false);

      GetServiceItem(Program_Manual, true, true, true);

      return (true);
		}

		public override void Restore(bool SyncLibraryEnabled)
		{
      // The lookup clears all flags; any item found is removed from itemlist before the second
      // call, which passes SyncLibraryEnabled where PostRescan passes true.
      AudioStimProgram elem = GetServiceItem(Program_Manual, false, false, false);
		  if (elem != null) itemlist.Remove(elem);

      GetServiceItem(Program_Manual, true, SyncLibraryEnabled, true);
		}

		public override AudioStimProgram GenerateServiceItem(string ServiceID)
		{
			// Only the empty string maps to the manual ID. A null ID matches no case and yields a
			// program with a null Name and no entries; an unknown ID yields an empty program
			// carrying that name.
			if (ServiceID == "")
				ServiceID = Program_Manual;

			AudioStimProgram program = new AudioStimProgram();
			program.Parameters.Name = ServiceID;
			AudioStimProgramEntry entry = null;
			switch (ServiceID)
			{
				// One enabled Square entry in ImpLeft: length 200, frequency 500, noise 0, 0 dB,
				// and two slope nodes at 0 and 1000, both with value 0.
				case Program_Manual:
					{
						program.Parameters.Thumbnail = "AcousticProtocol1_32";

						entry = new AudioStimProgramEntry();
						entry.WaveFileName = "";
						entry.Enabled = true;
						entry.ImpLeft = new ImpulseParameters();
						entry.ImpLeft.Shape = ImpulseType.Square;
						entry.ImpLeft.Length = 200;
						entry.ImpLeft.Frequency = 500;
						entry.ImpLeft.NoiseLevel = 0;
						entry.ImpLeft.AmpDB = 0;
						var ImpLeft0 = new SlopeNode(0, 0);
						entry.ImpLeft.SlopeNodes.Add(ImpLeft0);
						var ImpLeft1 = new SlopeNode(1000, 0);
						entry.ImpLeft.SlopeNodes.Add(ImpLeft1);
						program.Entries.Add(entry);

					}
					break;
				// Four entries: a copy of the manual entry, a Gausse impulse with noise 10, a
				// wave-file entry whose ImpLeft is null, and a Sinus impulse with no slope nodes.
				case ProgramTest:
					{
						program.Parameters.Thumbnail = "AcousticProtocol1_32";

						entry = new AudioStimProgramEntry();
						entry.WaveFileName = "";
						entry.Enabled = true;
						entry.ImpLeft = new ImpulseParameters();
						entry.ImpLeft.Shape = ImpulseType.Square;
						entry.ImpLeft.Length = 200;
						entry.ImpLeft.Frequency = 500;
						entry.ImpLeft.NoiseLevel = 0;
						entry.ImpLeft.AmpDB = 0;
						var ImpLeft0 = new SlopeNode(0, 0);
						entry.ImpLeft.SlopeNodes.Add(ImpLeft0);
						var ImpLeft1 = new SlopeNode(1000, 0);
						entry.ImpLeft.SlopeNodes.Add(ImpLeft1);
						program.Entries.Add(entry);

						entry = new AudioStimProgramEntry();
						entry.WaveFileName = "";
						entry.Enabled = true;
						entry.ImpLeft = new ImpulseParameters();
						entry.ImpLeft.Shape = ImpulseType.Gausse;
						entry.ImpLeft.Length = 300;
						entry.ImpLeft.Frequency = 700;
						entry.ImpLeft.NoiseLevel = 10;
						entry.ImpLeft.AmpDB = 0;
						var ImpLeft01 = new SlopeNode(0, 0);
						entry.ImpLeft.SlopeNodes.Add(ImpLeft01);
						var ImpLeft11 = new SlopeNode(1000, 0);
						entry.ImpLeft.SlopeNodes.Add(ImpLeft11);
						program.Entries.Add(entry);

						entry = new AudioStimProgramEntry();
						entry.WaveFileName = "D:\\test.wav";
						entry.Enabled = true;
						entry.ImpLeft = null;
						program.Entries.Add(entry);

						entry = new AudioStimProgramEntry();
						entry.WaveFileName = "";
						entry.Enabled = true;
						entry.ImpLeft = new ImpulseParameters();
						entry.ImpLeft.Shape = ImpulseType.Sinus;
						entry.ImpLeft.Length = 250;
						entry.ImpLeft.Frequency = 1000;
						entry.ImpLeft.NoiseLevel = 10;
						entry.ImpLeft.AmpDB = 0;
						program.Entries.Add(entry);
					}
					break;

			}
			return (program);
		}

		/// <summary>
		/// Name is not compared; a null prog1 or prog2 throws. Example: equal thumbnails and two
		/// entries each, where the second ImpLeft is null in prog1 but set in prog2, returns 9.
		/// </summary>
		public static int Compare(AudioStimProgram prog1, AudioStimProgram prog2)
		{
			if (prog1.Parameters.Thumbnail != prog2.Parameters.Thumbnail)
				return (3);

			if (prog1.Entries.Count != prog2.Entries.Count)
				return (4);

			for (int i = 0; i < prog1.Entries.Count; i++)
			{
				AudioStimProgramEntry progEntry1 = (AudioStimProgramEntry)prog1.Entries[i];
				AudioStimProgramEntry progEntry2 = (AudioStimProgramEntry)prog2.Entries[i];

				if (progEntry1.Enabled != progEntry2.Enabled)
					return (5);
				if (progEntry1.WaveFileName != progEntry2.WaveFileName)
					return (6);
				// Null on both sides counts as equal; otherwise ImpulseParameters.Equals decides,
				// and codes 7/10 versus 9/12 show which side was null.
				if (progEntry1.ImpLeft != null)
				{
					if (progEntry2.ImpLeft == null)
						return (7);
					if (!progEntry1.ImpLeft.Equals(progEntry2.ImpLeft))
						return (8);
				}
				else
					if (progEntry2.ImpLeft != null)
						return (9);
				if (progEntry1.ImpRight != null)
				{
					if (progEntry2.ImpRight == null)
						return (10);
					if (!progEntry1.ImpRight.Equals(progEntry2.ImpRight))
						return (11);
				}
				else
					if (progEntry2.ImpRight != null)
						return (12);
			}
			return (0);
		}
	}
}
