using System;
using System.Collections.Generic;

using Ralvidor.Essentials;
using System.Xml.Serialization;


namespace Ralvidor.ObsaNor
{
    public enum DataBankErrorCode
    {
        [XmlIgnore] None = OK,
        OK = 0,
        NoError = OK,
        /// <summary>
        /// This error appears when program can not load "garlara.data.filter.dll"
        /// </summary>
        /// <remarks>
        /// -------------------------------
        /// Target actions:
        /// Check that file "garlara.data.filter.dll" is present in the current folder.
        /// Check is this version of the file is compatible with the current program version.
        /// </remarks>
        FilterAbsent = 1,		// no filter.dll file
        /// <summary>
        /// This error appears when program can not create filter object 
        /// by using library "garlara.data.filter.dll"
        /// </summary>
        /// <remarks>
        /// -------------------------------
        /// Target actions:
        /// Check that library "garlara.data.filter.dll" exists in the current folder 
        /// and check that installed version of the library is compatible 
        /// with the current version of the program.
        /// </remarks>
        FilterError = 2,

        /// <summary>
        /// No description is given for this code.
        /// </summary>
        IPPFilterError = 3,
        /// <remarks>
        /// Не смог создать детектор каналов
        /// </remarks>
        ChannelDetectorError = 4,
        /// <remarks>
        /// -------------------------------
        /// Target actions:
        /// Convert source data file to another frequency.
        /// </remarks>
        SamplingFrequencyNotSupported = 5,
        ShredderError = 6,
        /// <remarks>
        /// -------------------------------
        /// Target actions:
        /// Install more RAM/virutal memory.
        /// </remarks>
        OutOfMemory = 7,
        /// <summary>
        /// This error appears when program can not load library file
        /// </summary>
        /// <remarks>
        /// -------------------------------
        /// Target actions:
        /// Check that library file exists in the current folder 
        /// and check that installed version of the library is compatible 
        /// with the current version of the program.
        /// </remarks>
        IPPLibraryNotFound = 8,
        IPPLibraryError = 9,
        /// <summary>The trend's calculation asks for operational modes that exclude each other.</summary>
        ConflictOfOperationalModes = 10,
        ConflictOfForcingModes = 11,
        /// <summary>The interval holds too little data: too much of it is artifact, or it is too short.</summary>
        TooMuchArtifactedInterval = 12,
        TooShortNonArtifactedInterval = 13,
        TooShortInterval = 14,
        // Codes the trend shards set when a trend can not be worked out.
        ShredderCreate = 15,
        IPPFailure = 16,
        IPPResourceFailure = 17,
        InitMemoryFailure = 18,
        ChannelRetrieval = 19,
        CalculationParametersError = 20,
        FIRSpecNotFound = 21,
        FIRFactoryError = 22,
        Unexpected = 23,
        ReaderRelatedWrapperData = 24,
        InsufficientFilteringData = 25,
        InsufficientInternalMemory = 26,
        NoDataSource = 27,
        MissingFrequency = 28,
        MissingFrequencyChannel = 29,
        NoDetectSource = 30,
    }


    /// <summary>
    /// Adds in-place writing on top of standard enumeration, so one iterator can both read and
    /// write at its current position.
    /// </summary>
    public interface IIterator<T> : IEnumerator<T>, System.Collections.IEnumerator, IDisposable
    {
        /// <remarks>
        /// Only valid if iterator is read-write
        ///  otherwise an exception should be thrown
        /// </remarks>
        void WriteAtCurrentPos(T value);
    }


    public interface IBinaryLink
    {
        bool Open();
        bool Close();
        /// <summary>
        /// The count of bytes actually handled is returned through Processed, apart from the
        /// success result.
        /// </summary>
        bool Read(byte[] buffer, long Count, long Offset, long Align, ref long Processed);
        bool AppendWrite(byte[] buffer, long Count, ref long Processed);
    }

}
