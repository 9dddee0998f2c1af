/*
 * Plays an audio file through a shared-mode WASAPI output and, in the effects variant, rewrites
 * the samples in place as they are read. OpenFile loads the file into an AudioFileReader, wraps it
 * in the wave provider returned by the overridable GetWaveProvider, and initialises the output
 * device with it. The effects variant returns a LoopStreamSFX that holds the same PlayerSFX object
 * as the player, so SetEffect and SetEffectFactor take effect on the next Read. Play, Pause,
 * Unpause and Stop do nothing until OpenFile has created the output, and Close disposes the
 * output, the reader and the position timer.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Forms;


using NAudio.Wave;
using NAudio.CoreAudioApi;

using Ralvidor.Media.Player;

namespace Ralvidor.Media.Player
{
	/// <summary>
	/// Holds the chosen effect and its strength; one instance is held by reference by both the
	/// player, which writes it, and the stream, which reads it on every Read.
	/// </summary>
	internal class PlayerSFX
	{
		public AudioSpecialEffect	Effect;
		public float				Factor;
		/// <summary>
		/// False after SetEffect until SetEffectFactor runs, and while false no effect is applied,
		/// except a Tones fade that is still in progress.
		/// </summary>
		public bool					FactorIntialized;

		public PlayerSFX()
		{
			Effect = AudioSpecialEffect.Unknown;
			Factor = 0f;
			FactorIntialized = false;
		}
	}

	/// <summary>
	/// Creates its PlayerSFX in the constructor, before any file is opened, so GetWaveProvider
	/// always has an effect object to pass to the stream.
	/// </summary>
	public class WasapiAudioPlayerSFX : WasapiAudioPlayer, IAudioPlayerSFX
	{
		PlayerSFX sfx;

		public WasapiAudioPlayerSFX()
		{
			CreateSFX();
		}
		private void CreateSFX()
		{
			sfx = new PlayerSFX();
		}
		// AudioSpecialEffect
		public void SetEffect(AudioSpecialEffect Effect)
		{
			// Clearing the factor and the flag means a newly chosen effect stays inactive until a
			// factor is set.
			sfx.Factor = 0f;
			sfx.Effect = Effect;
			sfx.FactorIntialized = false;
		}
		public void SetEffectFactor(float Factor)
		{
			// The factor is clamped to 0..1 and stored inverted, so 1 means no effect and 0 means
			// full effect; for example 0.25 is stored as 0.75, and -3 is clamped to 0 and stored
			// as 1.
			float f = Factor;
			if (Factor < 0f)
				f = 0f;
			else if (Factor > 1f)
				f = 1f;
			else
				f = Factor;

			sfx.Factor = 1f - f;
			sfx.FactorIntialized = true;
		}

		protected override IWaveProvider GetWaveProvider(bool LoopEnabled)
		{
			// Reads audioFileReader from the base class, so it only works once OpenFile has
			// created the reader.
			return new LoopStreamSFX(audioFileReader, sfx) { EnableLooping = LoopEnabled };
		}

        public static void Test()
        {

        }
    }
	/// <summary>
	/// Loops like LoopStream and applies the selected effect to each chunk right after it is read,
	/// treating the bytes as 32-bit floats: Noise steps one sample at a time, and every other
	/// effect steps one interleaved stereo frame of 8 bytes at a time.
	/// </summary>
	internal class LoopStreamSFX : LoopStream
	{
		PlayerSFX sfx;

		/// <summary>
		/// rnd.Next(S) - SH yields an integer in -500..499, which centres the random values on
		/// zero.
		/// </summary>
		private const int S = 1000;
		private const int SH = 500;
		/// <summary>
		/// Scale of the Tones sine frequency; while it is 0, the next frame picks a new random
		/// value.
		/// </summary>
		private float RSpread;
		/// <summary>
		/// Current Tones mix level, which moves gradually toward the factor instead of jumping to
		/// it.
		/// </summary>
		private float ef_target;

		public int IIRMode;

		public double m_C0;
		public double m_D1;
		public double m_PrevX1;
		public double m_PrevY1;

		public LoopStreamSFX(WaveStream sourceStream, PlayerSFX sfx) : base(sourceStream)
		{
			this.sfx = sfx;
		}

		System.Random rnd = new System.Random();

		/// <summary>
		/// Sets only m_C0, to 1/(1+tan(pi*Freq/44100)), and only for Freq between 0 and 22050; m_D1
		/// keeps whatever value it had before.
		/// </summary>
		void ComputeHigh (double Freq)
		{
			double d1 = 44100;

			if (Freq>0 && Freq<d1/2)
			{
				double dcWarpFactor = System.Math.Tan(System.Math.PI * Freq / d1);
				m_C0 = 1 / (1 + dcWarpFactor);
			}
		}
    
		/// <summary>
		/// Worked example: Freq 11025 gives tan(pi/4) = 1, so m_C0 = 0.5 and m_D1 = 0.
		/// </summary>
		public void ComputeLow(double Freq)
		{
			double sampleRateInHz = 44100;

			double dcWarpFactor = System.Math.Tan(System.Math.PI* Freq / sampleRateInHz);
			m_C0 = dcWarpFactor / (1 + dcWarpFactor);
			m_D1 =  ((1 - dcWarpFactor) / (1 + dcWarpFactor));
		}

		/// <summary>
		/// First-order difference equation y = D1*prevY + C0*(x - prevX); the previous-sample
		/// fields are shared with ApplyLowFilter, so using both on one stream mixes their state.
		/// </summary>
		public float ApplyHighFilter(float data)
		{
			double y = 0;
			double x = data;

			y = m_PrevY1 *m_D1;
			y = (x - m_PrevX1) * m_C0 + y;
			m_PrevX1 = x;
			m_PrevY1 = y;
			return (float)y;
		}
		public float ApplyLowFilter(float data)
		{
			double y = 0;
			double x = data;

			y = (x + m_PrevX1) * m_C0 + m_PrevY1 * m_D1;
			m_PrevX1 = x;
			m_PrevY1 = y;

			// The low-pass output is scaled by 100 on return.
			return (float)y * 100f;
		}


		/// <summary>
		/// pV holds the previous left and right values, and incx holds running sums for Bass and
		/// Test; both persist across Read calls, so the effects continue across chunk boundaries.
		/// </summary>
		float[] pV = new float[2];
		float[] incx = new float[2];

		/// <summary>
		/// Zeroing RSpread makes Tones pick a new frequency on its next frame.
		/// </summary>
		private void ResetEffectParameters()
		{
			RSpread = 0;
			ef_target = 0;
			pV[0] = 0;
			pV[1] = 0;
			incx[0] = 0;
			incx[1] = 0;
			IIRMode = 0;
		}

		/// <summary>
		/// Читает исходные данные и отдает буфер с примененными модификациями 
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// A zero-byte request returns at once without touching the source.
			if (count == 0)
				return 0;

			// read SourceStream
			int readed = 0;
			// Fills the request chunk by chunk, and each chunk is processed right after it is
			// read, starting at offset + readed, so bytes already processed are never changed
			// twice.
			while (readed < count)
			{
				int readedStep = sourceStream.Read(buffer, offset + readed, count - readed);
				if (readedStep == 0)
				{
					// If the source is still at position 0 it is empty, so rewinding would loop
					// forever; without looping, a short count is returned to end playback.
					if (sourceStream.Position == 0 || !EnableLooping)
					{
						break;
					}
					sourceStream.Position = 0;
				}

				// The factor is read once per chunk, so a change from the player applies from the
				// next chunk.
				float ef_factor = sfx.Factor;


				bool applyEffect = false;
				// Tones also runs while ef_target is above 0.001, so its fade-out continues after
				// the factor drops to 0.
				if (sfx.Effect == AudioSpecialEffect.Tones)
					applyEffect = (ef_factor > 0 && sfx.FactorIntialized) || ( ef_target > 0.001f );
				else
					applyEffect = ef_factor > 0 && sfx.FactorIntialized;



				float f = 0;
				float src_l, src_r;
				float x = 0, y = 0;
				float z = 0;

				if (applyEffect)
				{
					switch (sfx.Effect)
					{
						case AudioSpecialEffect.Noise:
							unsafe
							{
								// Pinning the whole array means pbuf indexes from buffer[0], which
								// is why each loop's index already includes offset.
								fixed (byte* pbuf = &buffer[0])
								{
									byte* dest = null;
									float noisenum;
									// Walks the part just read as 32-bit float samples.
									for (int i = offset + readed; i + 4 <= offset + readed + readedStep; i += 4)
									{
										dest = pbuf + i;

										src_l = *((float*)dest);
										// (rnd.Next(1000) - 500) * 0.0002 gives a noise value in
										// -0.1..0.0998.
										noisenum = (rnd.Next(S) - SH) * (0.0001f) * 2;

										// Every effect uses the same blend src - k*(src - f): k =
										// 0 leaves the sample unchanged and k = 1 replaces it with
										// f; for example src 0.5, noise 0.1 and k 0.75 give 0.2.
										f = src_l - ef_factor * (src_l - noisenum);

										z = f;

										// Copies the float's four bytes back into the buffer
										// through a pointer to the local variable.
										byte* bresult = (byte*)(&z);

										dest[0] = bresult[0];
										dest[1] = bresult[1];
										dest[2] = bresult[2];
										dest[3] = bresult[3];

									}
								}
							}
							break;

						case AudioSpecialEffect.Tones:
							unsafe
							{
								float phase1 = 0.5f;
								// celine + i advances with the stream position and serves as the
								// time axis for the sine, which keeps the tone continuous across
								// chunks.
								double celine = sourceStream.Position - offset;

								fixed (byte* pbuf = &buffer[0])
								{
									byte* dest = null, dest2 = null;

									for (int i = offset + readed; i + 8 <= offset + readed + readedStep; i += 8)
									{
										// A new frequency is considered when the running counter
										// is a multiple of 100000, with a 1 in 200 chance, or
										// whenever RSpread is 0.
										if ((celine + i) % 100000 == 0 || RSpread == 0)
										{
											if (rnd.Next(200) == 2 || RSpread == 0)
											{
												var sMinFrq = 0.030f;
												var sMaxFrq = 0.05f;

												// rnd.Next(1000)*0.001 is in 0..0.999, so Q falls
												// between 0.03 and just under 0.05.
												float Q = (float)(rnd.Next(S) * 0.001 * (sMaxFrq - sMinFrq) + sMinFrq);
												RSpread = Q;
											}
										}

										dest = pbuf + i;
										src_l = *((float*)dest);
										dest2 = pbuf + i + 4;
										src_r = *((float*)dest2);


										double celine_f = (celine + i) * 0.25f * RSpread;
										// Sum of two sines with a frequency ratio of 0.913 and
										// amplitudes 1 and 0.54, so phase1 stays within about
										// ±1.54 before the 0.9 scaling.
										phase1 = (float)(System.Math.Sin((double)celine_f) * 1 + System.Math.Sin((double)(celine_f*0.913)) * 0.54);


										f = src_l + phase1 * 0.9f;
										x = src_l - ef_target * (src_l - f);

										f = src_r + phase1*0.9f;
										y = src_r - ef_target * (src_r - f);



										dest = (byte*)(&x);
										pbuf[i] = dest[0];
										pbuf[i + 1] = dest[1];
										pbuf[i + 2] = dest[2];
										pbuf[i + 3] = dest[3];
										dest = (byte*)(&y);
										pbuf[i + 4] = dest[0];
										pbuf[i + 5] = dest[1];
										pbuf[i + 6] = dest[2];
										pbuf[i + 7] = dest[3];


										pV[0] = src_l;
										pV[1] = src_r;

										// Moves ef_target by one thousandth of the remaining gap
										// per frame; for example, from 1 toward 0 it becomes 0.999
										// after one frame.
										if (ef_target != ef_factor)
											ef_target -= (ef_target - ef_factor) / 1000;

									}
								}
							}
							break;

						case AudioSpecialEffect.Static:
							unsafe
							{
								fixed (byte* pbuf = &buffer[0])
								{
									byte* dest = null, dest2 = null;
									int minrnd = 5;
									int maxrnd = 2000;
									// Maps the factor to the odds of a click: a stored factor of 1
									// gives 5 and 0.5 gives 1002, so a stronger effect makes
									// rnd.Next(rndfactor) == 1 more likely.
									int rndfactor = (int)((1 - ef_factor) * ((float)maxrnd - minrnd) + minrnd);
									for (int i = offset + readed; i + 8 <= offset + readed + readedStep; i += 8)
									{
										dest = pbuf + i;
										src_l = *((float*)dest);

										dest2 = pbuf + i + 4;
										src_r = *((float*)dest2);


										if (rnd.Next(rndfactor) == 1)
										{
											// The click writes full-scale values of opposite sign:
											// for an even i the left becomes -1 and the right 1,
											// and the reverse otherwise.
											x = (i % 2 == 0 ? -1 : 1);
											y = (i % 2 == 1 ? -1 : 1);
											dest = (byte*)(&x);
											pbuf[i] = dest[0];
											pbuf[i + 1] = dest[1];
											pbuf[i + 2] = dest[2];
											pbuf[i + 3] = dest[3];
											dest = (byte*)(&y);
											pbuf[i + 4] = dest[0];
											pbuf[i + 5] = dest[1];
											pbuf[i + 6] = dest[2];
											pbuf[i + 7] = dest[3];
										}
										pV[0] = src_l;
										pV[1] = src_r;
									}

								}
							}
							break;

						case AudioSpecialEffect.Alien:
							unsafe
							{
								float phase1 = 0.5f;
								double celine = sourceStream.Position - offset;

								fixed (byte* pbuf = &buffer[0])
								{
									byte* dest = null, dest2 = null;

									for (int i = offset + readed; i + 8 <= offset + readed + readedStep; i += 8)
									{
										dest = pbuf + i;
										src_l = *((float*)dest);
										dest2 = pbuf + i + 4;
										src_r = *((float*)dest2);

										// Ring modulation: at full strength each sample is
										// multiplied by a sine of the running counter.
										phase1 = (float)System.Math.Sin((celine + i) * 0.25f * 0.071f);

										f = src_l * phase1;
										x = src_l - ef_factor * (src_l - f);

										f = src_r * phase1;
										y = src_r - ef_factor * (src_r - f);

										dest = (byte*)(&x);
										pbuf[i] = dest[0];
										pbuf[i + 1] = dest[1];
										pbuf[i + 2] = dest[2];
										pbuf[i + 3] = dest[3];
										dest = (byte*)(&y);
										pbuf[i + 4] = dest[0];
										pbuf[i + 5] = dest[1];
										pbuf[i + 6] = dest[2];
										pbuf[i + 7] = dest[3];

										pV[0] = src_l;
										pV[1] = src_r;
									}
								}
							}
							break;
						case AudioSpecialEffect.Distort:
							unsafe
							{
								fixed (byte* pbuf = &buffer[0])
								{
									byte* dest = null, dest2 = null;
									for (int i = offset + readed; i + 8 <= offset + readed + readedStep; i += 8)
									{
										dest = pbuf + i;
										src_l = *((float*)dest);
										dest2 = pbuf + i + 4;
										src_r = *((float*)dest2);

										// Multiplies the mono mix by atan2 of the previous plus
										// current sample over the current sample, scaled by 0.65;
										// pV stores the sample times 1.2 for the next frame.
										f = (float)((src_l + src_r) / 2 * System.Math.Atan2((double)(pV[0] + src_l), (double)(src_l))) * 0.65f;
										x = src_l - ef_factor * (src_l - f);

										f = (float)((src_l + src_r) / 2 * System.Math.Atan2((double)(pV[1] + src_r), (double)(src_r))) * 0.65f;
										y = src_r - ef_factor * (src_r - f);

										dest = (byte*)(&x);
										pbuf[i] = dest[0];
										pbuf[i + 1] = dest[1];
										pbuf[i + 2] = dest[2];
										pbuf[i + 3] = dest[3];
										dest = (byte*)(&y);
										pbuf[i + 4] = dest[0];
										pbuf[i + 5] = dest[1];
										pbuf[i + 6] = dest[2];
										pbuf[i + 7] = dest[3];

										pV[0] = src_l * 1.2f;
										pV[1] = src_r * 1.2f;
									}
								}
							}
							break;

						case AudioSpecialEffect.Bass:
							unsafe
							{
								fixed (byte* pbuf = &buffer[0])
								{
									byte* dest = null, dest2 = null;
									float df;

									for (int i = offset + readed; i + 8 <= offset + readed + readedStep; i += 8)
									{
										dest = pbuf + i;
										src_l = *((float*)dest);
										dest2 = pbuf + i + 4;
										src_r = *((float*)dest2);

										// incx accumulates the negative difference from pV, and
										// because pV holds the sample scaled down to almost
										// nothing, it tracks a running sum of -src; the output is
										// sin(2*incx).
										df = -(src_l - pV[0]);
										incx[0] = incx[0] + df * 0.02665451f;
										f = (float)System.Math.Sin(incx[0] * 2);

										x = src_l - ef_factor * (src_l - f);

										df = -(src_r - pV[1]);
										incx[1] = incx[1] + df * 0.0265451f;
										f = (float)System.Math.Sin(incx[1] * 2);

										y = src_r - ef_factor * (src_r - f);

										dest = (byte*)(&x);
										pbuf[i] = dest[0];
										pbuf[i + 1] = dest[1];
										pbuf[i + 2] = dest[2];
										pbuf[i + 3] = dest[3];
										dest = (byte*)(&y);
										pbuf[i + 4] = dest[0];
										pbuf[i + 5] = dest[1];
										pbuf[i + 6] = dest[2];
										pbuf[i + 7] = dest[3];


										pV[0] = src_l *0.0000084f;
										pV[1] = src_r * 0.0000084f;

									}
								}
							}
							break;


						case AudioSpecialEffect.Difference:
							unsafe
							{
								fixed (byte* pbuf = &buffer[0])
								{
									byte* dest = null, dest2 = null;

									for (int i = offset + readed; i + 8 <= offset + readed + readedStep; i += 8)
									{
										dest = pbuf + i;
										src_l = *((float*)dest);
										dest2 = pbuf + i + 4;
										src_r = *((float*)dest2);

										// The change in the side signal (L - R) since the previous
										// frame, doubled, is blended into both channels.
										f = (src_l - src_r - (pV[0] - pV[1])) * 2f;
										x = src_l - ef_factor * (src_l - f);
										y = src_r - ef_factor * (src_r - f);

										dest = (byte*)(&x);
										pbuf[i] = dest[0];
										pbuf[i + 1] = dest[1];
										pbuf[i + 2] = dest[2];
										pbuf[i + 3] = dest[3];
										dest = (byte*)(&y);
										pbuf[i + 4] = dest[0];
										pbuf[i + 5] = dest[1];
										pbuf[i + 6] = dest[2];
										pbuf[i + 7] = dest[3];

										pV[0] = src_l;
										pV[1] = src_r;
									}
								}
							}
							break;
						case AudioSpecialEffect.Test:
							unsafe
							{
								fixed (byte* pbuf = &buffer[0])
								{
									byte* dest = null, dest2 = null;
									float df;

									for (int i = offset + readed; i + 8 <= offset + readed + readedStep; i += 8)
									{

										dest = pbuf + i;
										src_l = *((float*)dest);
										dest2 = pbuf + i + 4;
										src_r = *((float*)dest2);

										df = src_l - src_r;

										// Only incx[0] is accumulated here, and both channels use
										// it.
										incx[0] = incx[0] + (df) * 0.2665451f;
										f = (float)(src_l * System.Math.Sin((incx[0]-src_l)));
										x = src_l - ef_factor * (src_l - f);

										f = (float)(src_r * System.Math.Sin((incx[0] - src_r)));
										y = src_r - ef_factor * (src_r - f);


										dest = (byte*)(&x);
										pbuf[i] = dest[0];
										pbuf[i + 1] = dest[1];
										pbuf[i + 2] = dest[2];
										pbuf[i + 3] = dest[3];
										dest = (byte*)(&y);
										pbuf[i + 4] = dest[0];
										pbuf[i + 5] = dest[1];
										pbuf[i + 6] = dest[2];
										pbuf[i + 7] = dest[3];

										pV[0] = src_l * 1.0f;
										pV[1] = src_r * 1.0f;
									}
								}
							}
							break;
					}
				}
				// Advanced only after the effect, so the next chunk is processed from where this
				// one ended.
				readed += readedStep;
			}
			return readed;
		}
	}


	/// <summary>
	/// Audio player based on WasapiOut
	/// </summary>
	public class WasapiAudioPlayer : PlayerEx
	{
		/// <summary>
		/// Protected so the effects subclass can wrap the same reader.
		/// </summary>
		protected AudioFileReader audioFileReader;
		private IWavePlayer waveOut;
		IWaveProvider waveProvider;

		public WasapiAudioPlayer()
		{
		}

		/// <summary>
		/// The value is kept even with no file open, and OpenFile applies it to the new reader.
		/// </summary>
		public override float Volume
		{
			get
			{
				return volume;
			}
			set
			{
				volume = value;
				if (audioFileReader != null)
					audioFileReader.Volume = volume;
			}
		}


		public override double CurrentMilliseconds
		{
			get
			{
				if (audioFileReader != null)
					return audioFileReader.CurrentTime.TotalMilliseconds;
				return 0;
			}
			// Seeking is ignored when no file is open.
			set
			{
				if (audioFileReader != null)
				{
					TimeSpan ts = TimeSpan.FromMilliseconds(value);
					audioFileReader.CurrentTime = ts;
				}
			}
		}
		public override double TotalMilliseconds
		{
			get
			{
				if (audioFileReader != null)
					return audioFileReader.TotalTime.TotalMilliseconds;
				return 0;
			}
		}

		/// <summary>
		/// Requires both the reader and the output; the position timer tests this before polling.
		/// </summary>
		public override bool Valid => audioFileReader != null && waveOut != null;
		public Exception LastException { get; private set; }

		/// <summary>
		/// This call should be overriden in inherited class if class provide additional functions for in-place manipulating with data.
		/// </summary>
		/// <param name="LoopEnabled">true to loop the playback</param>
		/// <returns>wave provider used for playback</returns>
		protected virtual IWaveProvider GetWaveProvider (bool LoopEnabled)
		{
			IWaveProvider mainreader = new LoopStream(audioFileReader) {EnableLooping = LoopEnabled};
			return mainreader;
		}


		/// <summary>
		/// Closes any open file, validates the path, then builds the reader, seeks, builds the
		/// provider and output, and sets Opened; on any exception the error code is set and Close
		/// releases whatever was created.
		/// </summary>
		public override bool OpenFile(string fileName, long PreTotalMilliseconds, double InitialProgress, bool LoopEnabled, bool PositionTrackingEnabled)
		{
			SetErrorCode(MediaFileErrorCode.Opening);

			bool DebugMessages = this.DebugMessages;

			if (State != PlayerState.Closed && State != PlayerState.Selected)
				Close();

			DebugMessages = this.DebugMessages;
			FileName = fileName;
			this.PreTotalMilliseconds = PreTotalMilliseconds;
			// InitialProgress is a by-value parameter, so clearing the property here does not
			// change the start position.
			PreCurrentProgress = 0;

			ResetTimeEvent();

			if (string.IsNullOrWhiteSpace(FileName))
				return SetErrorCode (MediaFileErrorCode.NotSelected);

			if (!System.IO.File.Exists(FileName))
				return SetErrorCode(MediaFileErrorCode.FileDoesNotExist, FileName);

			try
			{
				audioFileReader = new AudioFileReader(fileName);
				audioFileReader.Volume = Volume;

				// The initial progress is a percent of the file; playback starts there.
				double initialProgress = InitialProgress;
				// For example, a 60000 ms file opened at 25 starts at 15000 ms.
				CurrentMilliseconds = TotalMilliseconds * initialProgress / 100;

				waveProvider = GetWaveProvider(LoopEnabled);

				// Shared-mode WASAPI with a requested latency of 200 ms.
				int latency = 200;
				waveOut = new WasapiOut(AudioClientShareMode.Shared, latency);
				waveOut.PlaybackStopped += OnWavePlayer_PlaybackStopped;
				waveOut.Init(waveProvider);

				// The timer interval is derived from TotalMilliseconds, so it must be created
				// after the reader; a 60000 ms file polls every 300 ms, and short files are
				// clamped to 53 ms.
				if (PositionTrackingEnabled)
					CreateTimer();

				SetErrorCode(MediaFileErrorCode.OK);
				FirePositionChanged(PositionChangedMode.Update, initialProgress, true);
				State = PlayerState.Opened;
			}
			catch (Exception)
			{
				SetErrorCode(MediaFileErrorCode.FileLoadError, FileName);
				// Close also sets FileName to null, after the error code has recorded it.
				Close();
			}

			return ErrorCode == MediaFileErrorCode.OK;
		}

		public override void Close()
		{
			bool DebugMessages = this.DebugMessages;

			// Unsubscribing before Stop keeps the handler from firing completion events for an
			// explicit close.
			if (waveOut != null)
			{
				waveOut.PlaybackStopped -= OnWavePlayer_PlaybackStopped;
				if (waveOut.PlaybackState == PlaybackState.Playing || waveOut.PlaybackState == PlaybackState.Paused)
				{
					StopTimer();
					waveOut.Stop();
				}
			}

			FileName = null;
			Destroy();
			State = PlayerState.Closed;
		}

		protected override void Destroy()
		{
			bool DebugMessages = this.DebugMessages;

			if (waveOut != null)
			{
				waveOut.Dispose();
				waveOut = null;
			}
			if (audioFileReader != null)
			{
				audioFileReader.Dispose();
				audioFileReader = null;
			}

			DestroyTimer();
		}

		/// <summary>
		/// Starts only from Stopped or Paused, with the timer started first so that position
		/// updates begin with playback.
		/// </summary>
		public override void Play()
		{
			if (waveOut == null)
				return;


			bool DebugMessages = this.DebugMessages;

			if (waveOut.PlaybackState == PlaybackState.Stopped || waveOut.PlaybackState == PlaybackState.Paused)
			{
				StartTimer();
				waveOut.Play();
				State = PlayerState.Playing;
			}
		}
		public override void Pause()
		{
			if (waveOut == null)
				return;

			bool DebugMessages = this.DebugMessages;

			// A reader at its end reports Stopped without pausing the output.
			if (audioFileReader.Position >= audioFileReader.Length)
			{
				State = PlayerState.Stopped;
			}
			else if (waveOut.PlaybackState == PlaybackState.Playing)
			{
				waveOut.Pause();
				State = PlayerState.Paused;
			}
			else if (waveOut.PlaybackState == PlaybackState.Paused)
			{
				State = PlayerState.Paused;
			}
			else if (waveOut.PlaybackState == PlaybackState.Stopped)
			{
				State = PlayerState.Stopped;
			}
		}

		public override void Unpause()
		{
			if (waveOut == null)
				return;

			bool DebugMessages = this.DebugMessages;

			if (waveOut.PlaybackState == PlaybackState.Paused || waveOut.PlaybackState == PlaybackState.Stopped)
			{
				StartTimer();
				waveOut.Play();
				State = PlayerState.Playing;
			}
		}

		private bool StopInternal()
		{
			bool DebugMessages = this.DebugMessages;
			if (audioFileReader != null)
				audioFileReader.Position = 0;
            // Rewinding the reader means the next Play starts from the beginning.
            State = PlayerState.Stopped;
			return true;
		}
		public override void Stop()
		{
			bool DebugMessages = this.DebugMessages;
			if (waveOut != null)
			{
				StopTimer();
				// The completion events are skipped only when State is already Stopped at the
				// moment the handler runs.
				waveOut.Stop();
			}
			StopInternal();
		}


		/// <summary>
		/// A natural end with no exception while State is not Stopped fires a ToEnd position update
		/// and PlaybackComplete; an error is only recorded in LastException.
		/// </summary>
		private void OnWavePlayer_PlaybackStopped(object sender, StoppedEventArgs e)
		{
			if (waveOut == null)
			{
				bool DebugMessages = this.DebugMessages;
				return;
			}


			Exception exception = e.Exception;
			if (exception == null)
			{ 
				if (State == PlayerState.Stopped)
				{
					bool DebugMessages = this.DebugMessages;
				}
				else
				{
					bool DebugMessages = this.DebugMessages;
					FirePositionChanged(PositionChangedMode.ToEnd);
					FirePlaybackComplete();
				}
			}
			else
			{
				LastException = exception;
				bool DebugMessages = this.DebugMessages;
			}
		}

		/// <summary>
		/// Checks a file by opening and disposing a reader; any exception maps to FileLoadError.
		/// </summary>
		public static MediaFileErrorCode ValidateFile(string fileName)
		{
			if (!System.IO.File.Exists(fileName))
				return MediaFileErrorCode.FileDoesNotExist;

			MediaFileErrorCode ret = MediaFileErrorCode.FileLoadError;

			AudioFileReader audioFileReader = null;

			try
			{
				audioFileReader = new AudioFileReader(fileName);
				ret = MediaFileErrorCode.OK;
			}
			catch (Exception)
			{
			}
			finally
			{
				if (audioFileReader != null)
				{
					audioFileReader.Dispose();
					audioFileReader = null;
				}
			}
			return ret;
		}

		/// <summary>
		/// Simple beep using NAudio
		/// </summary>
		/// <param name="freq">tone frequency in Hz</param>
		/// <param name="msec">duration in milliseconds</param>
		public static void Beep(int freq = 800, int msec = 200)
        {
			// Take limits the generated signal to msec, and the returned task is not awaited, so
			// Beep returns at once.
			PlayAndForget(new NAudio.Wave.SampleProviders.SignalGenerator() { Frequency = freq }.Take(TimeSpan.FromMilliseconds(msec)));
		}

		public static async Task PlayAndForget(NAudio.Wave.ISampleProvider sample)
        {
			await Task.Run(() => {
				using (var wo = new WaveOutEvent())
				{
					wo.Init(sample);
					wo.Play();
					// Polls every 500 ms, so the device can stay open up to half a second after
					// the sound ends before it is disposed.
					while (wo.PlaybackState == PlaybackState.Playing)
					{
						System.Threading.Thread.Sleep(500);
					}
				}
			});
        }
	}
}
