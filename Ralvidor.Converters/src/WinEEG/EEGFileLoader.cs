/*
 * Reads a WinEEG file's binary records from a stream into a WinEEGFile: the fixed header,
 * examination and view records, then one channel record per header channel, then optional blocks
 * found through the header's offsets, and raw sample bytes on request. ReadHeader and ReadChannels
 * read from the stream's current position, so they must run in that order from the file's start,
 * while ReadOptional seeks to each block itself. Each step catches any exception and returns
 * false, leaving in the WinEEGFile's lists whatever records it had already added.
 */
using System;
using System.IO;
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;

namespace Ralvidor.Converters.WinEEG
{
  class EEGFileLoader
  {
    Stream fileStream;
    public EEGFileLoader(Stream FileStream)
    {
      fileStream = FileStream;
    }

    internal bool ReadHeader(WinEEGFile winEEGFile)
    {
      try
      {
        // The three records are read back to back in this order, and the header supplies every
        // count and offset used later.
        winEEGFile.Header = BinarySerializer.ReadStruct<EEGHeader>(fileStream);
        winEEGFile.Examination = BinarySerializer.ReadStruct<EEGExamination>(fileStream);
        winEEGFile.ViewComposite = BinarySerializer.ReadStruct<EEGViewComposite>(fileStream);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }
    internal bool ReadChannels(WinEEGFile winEEGFile)
    {
      try
      {
        // There is no seek here: the channel records are taken to follow the view record directly,
        // so the stream must be where ReadHeader stopped. A count of 0 adds no channels and still
        // succeeds.
        for (int i = 0; i < winEEGFile.Header.ChannelsCount; i++)
        {
          winEEGFile.EEGChannels.Add(BinarySerializer.ReadStruct<EEGChannel>(fileStream));
        }
      }
      catch
      {
        return false;
      }
      return true;
    }

    internal bool ReadOptional(WinEEGFile winEEGFile)
    {
      try
      {
        // The extension is read only when its stated length is above 1024 and below 65535 and its
        // offset is set; otherwise HeaderExtentions is left as it was.
        if (winEEGFile.Header.HeaderExtensionLength > 1024 && winEEGFile.Header.HeaderExtensionLength < 65535 && winEEGFile.Header.HeaderExtensionOffset > 0)
        {
          fileStream.Seek(winEEGFile.Header.HeaderExtensionOffset, SeekOrigin.Begin);
          winEEGFile.HeaderExtentions = BinarySerializer.ReadStruct<EEGHeaderExtentions>(fileStream);
        }

        if (winEEGFile.Header.FragmentsCount > 0 && winEEGFile.Header.FragmentsDataOffset > 0)
        {
          fileStream.Seek(winEEGFile.Header.FragmentsDataOffset, SeekOrigin.Begin);
          for (int i = 0; i < winEEGFile.Header.FragmentsCount; i++)
          {
            winEEGFile.EEGProbes.Add(BinarySerializer.ReadStruct<EEGProbe>(fileStream));
          }
        }

        if (winEEGFile.Header.LabelsCount > 0 && winEEGFile.Header.LabelsInfoOffset > 0)
        {
          fileStream.Seek(winEEGFile.Header.LabelsInfoOffset, SeekOrigin.Begin);
          var binaryReader = new BinaryReader(fileStream);
          for (int i = 0; i < winEEGFile.Header.LabelsCount; i++)
          {
            // The record type is peeked and the stream stepped back two bytes, so each record is
            // read whole from its first byte, type included. Types 1 to 3 become labels, 4 and 5
            // ranges, and 0 an artifact.
            var type = binaryReader.ReadInt16();
            fileStream.Seek(-2, SeekOrigin.Current);
            switch (type)
            {
              case 1: winEEGFile.EEGLabels.Add(BinarySerializer.ReadStruct<EEGLabel>(fileStream)); break;
              case 2: winEEGFile.EEGLabels.Add(BinarySerializer.ReadStruct<EEGLabel>(fileStream)); break;
              case 3: winEEGFile.EEGLabels.Add(BinarySerializer.ReadStruct<EEGLabel>(fileStream)); break;
              case 4: winEEGFile.EEGRanges.Add(BinarySerializer.ReadStruct<EEGRange>(fileStream)); break;
              case 5: winEEGFile.EEGRanges.Add(BinarySerializer.ReadStruct<EEGRange>(fileStream)); break;
              case 0: winEEGFile.EEGArtifacts.Add(BinarySerializer.ReadStruct<EEGArtifact>(fileStream)); break;
            }
          }
        }

        if (winEEGFile.Header.TrialTypesCount > 0 && winEEGFile.Header.TrialTypesOffset > 0)
        {
          fileStream.Seek(winEEGFile.Header.TrialTypesOffset, SeekOrigin.Begin);
          for (int i = 0; i < winEEGFile.Header.TrialTypesCount; i++)
          {
            winEEGFile.EEGTrialTypes.Add(BinarySerializer.ReadStruct<EEGTrialType>(fileStream));
          }
        }

        if (winEEGFile.Header.TrialsCount > 0 && winEEGFile.Header.TrialsOffset > 0)
        {
          fileStream.Seek(winEEGFile.Header.TrialsOffset, SeekOrigin.Begin);
          for (int i = 0; i < winEEGFile.Header.TrialsCount; i++)
          {
            winEEGFile.EEGTrials.Add(BinarySerializer.ReadStruct<EEGTrial>(fileStream));
          }
        }

        // Each trial type with a nonzero stimulus offset has its list read there. StimulusCount is
        // halved by integer division, so a count of 7 reads 3 records, all appended to one shared
        // list.
        if (winEEGFile.Header.TrialTypesCount > 0)
        {
          for (int i = 0; i < winEEGFile.EEGTrialTypes.Count; i++)
          {
            if (winEEGFile.EEGTrialTypes[i].StimulusOffset > 0)
            {
              fileStream.Seek(winEEGFile.EEGTrialTypes[i].StimulusOffset, SeekOrigin.Begin);
              for (int j = 0; j < winEEGFile.EEGTrialTypes[i].StimulusCount / 2; j++)
              {
                winEEGFile.EEGTrialStims.Add(BinarySerializer.ReadStruct<EEGTrialStim>(fileStream));
              }
            }
          }
        }

        if (winEEGFile.Header.StimulatorsCount > 0 && winEEGFile.Header.StimulatorsOffset > 0)
        {
          fileStream.Seek(winEEGFile.Header.StimulatorsOffset, SeekOrigin.Begin);
          for (int i = 0; i < winEEGFile.Header.StimulatorsCount; i++)
          {
            winEEGFile.EEGStims.Add(BinarySerializer.ReadStruct<EEGStim>(fileStream));
          }
        }
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reads up to dataCount bytes at an absolute position, then restores the stream's position so
    /// other reads are undisturbed. At end of stream the array is shortened, so asking for 100
    /// bytes with 60 left gives a 60-byte array.
    /// </summary>
    internal byte[] Read(int position, int dataCount)
    {
      var startPos = fileStream.Position;
      fileStream.Seek(position, SeekOrigin.Begin);
      var buf = new byte[dataCount];
      var total = 0;
      while (total < dataCount)
      {
        var n = fileStream.Read(buf, total, dataCount - total);
        if (n <= 0) break;
        total += n;
      }
      if (total < dataCount) Array.Resize(ref buf, total);
      fileStream.Seek(startPos, SeekOrigin.Begin);
      return buf;
    }
  }
}
