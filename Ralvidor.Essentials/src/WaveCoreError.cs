/*
 * Errors from reading a RIFF WAVE file, each in the upper 16 bits: steps of 0x10000 from 1 to 9,
 * and ChunkHeaderCorrupted at 0x00100000.
 */
using System;


namespace Ralvidor.Essentials {
	public enum WaveCoreError : UInt32 {
		WrongRIFFSignature = 0x00010000
		,WrongWAVESignature = 0x00020000
		,WrongFORMATSignature = 0x00030000
		,WrongDATASignature = 0x00040000
		,NotSupported = 0x00050000
		,PCMNotSupported = 0x00060000
		,SamplingRateNotSupported = 0x00070000
		,BitsPerSampleNotSupported = 0x00080000
		,ChannelNumberNotSupported = 0x00090000
		,ChunkHeaderCorrupted = 0x00100000
	}

}
