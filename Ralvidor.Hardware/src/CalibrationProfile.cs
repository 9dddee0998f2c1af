using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Calibration;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// The calibration of a device's channels: one slice of gain and offset entries per device
    /// of a set, kept in a calibration file (XML) or in the device's memory (the same XML).
    /// </summary>
    [Serializable]
    public class CalibrationProfile : ICloneable
    {
        public CalibrationProfileParameters Parameters = new CalibrationProfileParameters();

        [XmlElement("Slice")]
        public List<CalibrationSlice> slices = new List<CalibrationSlice>();

        [XmlAttribute]
        public int ActiveSliceIndex;

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(CalibrationProfile));

        /// <summary>Drops every slice and coefficient.</summary>
        public void Clear()
        {
            Parameters = new CalibrationProfileParameters();
            slices.Clear();
            ActiveSliceIndex = 0;
        }

        /// <summary>
        /// Makes the slice of the resource's device hold an entry for each of its emitters (new
        /// entries neutral), and links each emitter to its entry. ResetValues makes every entry
        /// of the slice neutral; RemoveOthers drops entries of contacts the device no longer has.
        /// </summary>
        public void Organize(Resource_MultiChannel Resource, bool ResetValues, bool RemoveOthers)
        {
            if (Resource == null)
            {
                return;
            }
            while (slices.Count <= Resource.DeviceIndex)
            {
                slices.Add(new CalibrationSlice());
            }
            CalibrationSlice slice = slices[Resource.DeviceIndex];
            List<CalEntry> ordered = new List<CalEntry>();
            foreach (EmitterDescription em in Resource.EmitterFactory)
            {
                CalEntry entry = slice.entries.Find(e => e.UID == em.UID);
                if (entry == null || ResetValues)
                {
                    entry = new CalEntry { UID = em.UID, Name = em.UID.GetUIDString() };
                }
                em.CalEntryLink = entry;
                ordered.Add(entry);
            }
            if (!RemoveOthers)
            {
                ordered.AddRange(slice.entries.FindAll(e => !ordered.Exists(o => o.UID == e.UID)));
            }
            slice.entries = ordered;
            slice.UpdateMinMax();
        }

        public CalEntry GetCalEntry(UID uid)
        {
            foreach (CalibrationSlice slice in slices)
            {
                CalEntry e = slice.entries.Find(x => x.UID == uid);
                if (e != null)
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// Offsets that bring each channel's mean (electrodes grounded) to zero: the statistics
        /// hold the samples as they come, before the offset is taken from them.
        /// </summary>
        public void AdjustOffset(Resource_MultiChannel Resource)
        {
            ForEachMeasured(Resource, (e, m) => e.Offset = m.Mean);
        }

        /// <summary>
        /// Gains that make each channel read the calibration sine as Target (uV, peak to peak; the
        /// gain script's sine of 1 mV): the statistics hold the samples before the gain.
        /// </summary>
        public void AdjustGain(Resource_MultiChannel Resource, float Target)
        {
            ForEachMeasured(Resource, (e, m) =>
            {
                float amplitude = m.Spread * Resource.Interface_GetUnitsPerSample(e.UID);
                if (amplitude > 0) e.Gain = Target / amplitude;
            });
        }

        /// <summary>Impedance-test gains that read the resistor Target (kOhm) as such; Offset (kOhm) is what the leads add.</summary>
        public void AdjustITGain(Resource_MultiChannel Resource, float Target, float Offset)
        {
            ForEachMeasured(Resource, (e, m) =>
            {
                float measured = m.Mean - Offset;
                if (measured > 0) e.ITGain *= Target / measured;
            });
        }

        /// <summary>The test signal's correction that makes the channels' mean test signal Target (uV, peak to peak).</summary>
        public void AdjustTestSignalCorrection(Resource_MultiChannel Resource, float Target)
        {
            double sum = 0;
            int n = 0;
            ForEachMeasured(Resource, (e, m) => { sum += m.Spread * Resource.Interface_GetUnitsPerSample(e.UID); n++; });
            if (n > 0 && sum > 0)
            {
                Parameters.TestSignalGainCorrection = (float)(Target / (sum / n));
            }
        }

        /// <summary>Adjusts the entry of each channel measured whose correction is on (the table's "on" column).</summary>
        private void ForEachMeasured(Resource_MultiChannel Resource, Action<CalEntry, EmitterMeasureValueSet> adjust)
        {
            if (Resource == null)
            {
                return;
            }
            foreach (EmitterDescription em in Resource.EmitterFactory)
            {
                if (em.CalEntryLink != null && em.CalEntryLink.CorrectionEnabled && em.StatMsrValues.Count > 0)
                {
                    adjust(em.CalEntryLink, em.StatMsrValues);
                }
            }
            if (Resource.DeviceIndex < slices.Count)
            {
                slices[Resource.DeviceIndex].UpdateMinMax();
            }
        }

        /// <summary>Serial number, version and channel count, as shown over the calibration table.</summary>
        public string GetDescription()
        {
            int channels = 0;
            foreach (CalibrationSlice slice in slices) channels += slice.entries.Count;
            return string.Format("#{0} v{1}: {2}", Parameters.FullSerialNumber, Parameters.Version, channels);
        }

        public object Clone()
        {
            CalibrationProfile result = (CalibrationProfile)MemberwiseClone();
            result.Parameters = (CalibrationProfileParameters)Parameters.Clone();
            result.slices = new List<CalibrationSlice>();
            foreach (CalibrationSlice s in slices) result.slices.Add((CalibrationSlice)s.Clone());
            return result;
        }

        public static CalibrationProfileIOResult ReadFromFile(ref CalibrationProfile Profile, string FileName)
        {
            try
            {
                using (FileStream fs = File.OpenRead(FileName))
                {
                    return Read(ref Profile, fs, CalibrationProfileSource.File, CalibrationProfileIOResult.FileFormatFail);
                }
            }
            catch (IOException)
            {
                return CalibrationProfileIOResult.Error;
            }
            catch (UnauthorizedAccessException)
            {
                return CalibrationProfileIOResult.Error;
            }
        }

        public static CalibrationProfileIOResult WriteToFile(CalibrationProfile Profile, string FileName)
        {
            try
            {
                File.WriteAllBytes(FileName, ToBytes(Profile));
                return CalibrationProfileIOResult.Success;
            }
            catch (IOException)
            {
                return CalibrationProfileIOResult.Error;
            }
            catch (UnauthorizedAccessException)
            {
                return CalibrationProfileIOResult.Error;
            }
        }

        /// <summary>Reads a profile from the device's memory; it takes the device's version.</summary>
        public static CalibrationProfileIOResult ReadFromBuffer(ref CalibrationProfile Profile, Resource_MultiChannel Resource, byte[] Buffer)
        {
            if (Buffer == null || Buffer.Length == 0)
            {
                return CalibrationProfileIOResult.Error;
            }
            CalibrationProfileIOResult result = Read(ref Profile, new MemoryStream(Buffer), CalibrationProfileSource.ReadFromMemory, CalibrationProfileIOResult.FormatFail);
            if (result == CalibrationProfileIOResult.Success && Resource != null)
            {
                Profile.Parameters.Version = Resource.Version;
            }
            return result;
        }

        public static CalibrationProfileIOResult WriteToBuffer(CalibrationProfile Profile, Resource_MultiChannel Resource, ref byte[] Buffer)
        {
            if (Profile == null)
            {
                return CalibrationProfileIOResult.Error;
            }
            Buffer = ToBytes(Profile);
            return CalibrationProfileIOResult.Success;
        }

        private static CalibrationProfileIOResult Read(ref CalibrationProfile Profile, Stream stream, CalibrationProfileSource Source, CalibrationProfileIOResult FormatFail)
        {
            try
            {
                CalibrationProfile read = (CalibrationProfile)serializer.Deserialize(stream);
                read.Parameters.Source = Source;
                Profile = read;
                return CalibrationProfileIOResult.Success;
            }
            catch (InvalidOperationException)
            {
                return FormatFail;
            }
        }

        private static byte[] ToBytes(CalibrationProfile Profile)
        {
            MemoryStream ms = new MemoryStream();
            serializer.Serialize(ms, Profile);
            return ms.ToArray();
        }
    }
}
