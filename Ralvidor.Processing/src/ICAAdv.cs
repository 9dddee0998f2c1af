/*
 * Separates multichannel signals into independent components with a deflation-style FastICA
 * fixed-point search. Callers fill the C×N matrix X row by row through SetXData, then call
 * NormalizeAndFilter to center and optionally filter it, then CreateWhitenedData to build the
 * whitening and dewhitening matrices and the whitened data Z, and finally Solve. Solve reseeds a
 * shared random generator and extracts the components one at a time. Each component is kept
 * orthogonal to those already found, and the entries of MethodList are tried in order until one
 * converges. The results are the unmixing matrix ResultW and the mixing matrix ResultA, and the
 * Cancelled flag is polled throughout.
 */
using System;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
	internal class ICAAdv
	{
		internal enum GuessResult
		{
			OK,
			Unknown,
			Cancelled,
			InvalidData,
			IterationsExceed,
		}

		internal delegate void ProgressMeterCommandFunction(ProgressMeterCommand Command, int Value, string Text = null);

		/// <summary>
		/// Zero makes Solve seed from Environment.TickCount, so only a nonzero seed makes a run
		/// repeatable.
		/// </summary>
		public int RandomSeed = 0;
		/// <summary>
		/// Polled during filtering, inside each Guess iteration and per component; once set, those
		/// methods return false or a cancelled result at their next check.
		/// </summary>
		public bool Cancelled = false;
		public ProgressMeterCommandFunction ProgressMeterFunction;


		public ICAMethod Method = ICAMethod.METHOD_CUBE;
	

		/// <summary>
		/// Entries of the random initial matrix fall in ±RandomSpread/2, with a spread of 0
		/// replaced by ±0.5.
		/// </summary>
		public double RandomSpread = 1;
		/// <summary>
		/// Copied into epsilon by Solve and used as the threshold on the change of w between
		/// iterations.
		/// </summary>
		public double DivergenceFactor = 0.0001f;
		/// <summary>
		/// Used only to design the filters in NormalizeAndFilter.
		/// </summary>
		public double SamplingFrequency = 500;
		public int TargetComponentCount = 3;

		#region Operational attributes

		private int C;
		private long N;

		/// <summary>
		/// Row k occupies data[k*N] to data[k*N+N-1], the layout that SetXData and
		/// NormalizeAndFilter index directly.
		/// </summary>
		private MatrixRack<double, GenericOperations_Double> X; // CxN
		/// <summary>
		/// Holds per-row sums while SetXData runs and per-row means once NormalizeAndFilter divides
		/// by N.
		/// </summary>
		private double[] XMean; // C
		public long XDataStart;
		
		// Filetrs for removing fake components :

		public SoftFilter LowCut;
		/// <summary>
		/// LowCut, HighCut and Notch are read by NormalizeAndFilter; the naming is inverted
		/// relative to filter type, since HighCut sets the low-pass filter and LowCut sets the
		/// high-pass filter.
		/// </summary>
		public SoftFilter HighCut;
		public SoftFilter Notch;

		/// <summary>
		/// Replaced by DivergenceFactor at the start of Solve.
		/// </summary>
		private double epsilon = 0.000001f;

		private MatrixRack<double, GenericOperations_Double> Z; // NxC - whitened data
		private MatrixRack<double, GenericOperations_Double> whiter;
		private MatrixRack<double, GenericOperations_Double> dewhiter;

		private bool DebugEnabled = false;

		#endregion

		public ICAAdv()
		{
		}

		/// <summary>
		/// Sets C and N and allocates X, XMean and Z, discarding earlier data; call it before any
		/// SetXData.
		/// </summary>
		public void CreateSourceMatrixes(int Rows, int N)
		{
			this.C = Rows;
			this.N = N;
			CreateXMatrix(Rows, N);
			CreateZMatrix(Rows, N);
		}

		private void CreateXMatrix(int Rows, long Cols)
		{
			X = new MatrixRack<double, GenericOperations_Double>(Rows, Cols);
			XMean = new double[Rows];
		}

		/// <summary>
		/// Copies Stop−Start values from data[0] onward into row Row starting at column Start, and
		/// adds their sum to XMean[Row]. A row may be filled in pieces: Start 0, Stop 1000, then
		/// Start 1000, Stop 2000 fills columns 0–1999, and the sum accumulates until
		/// NormalizeAndFilter divides it by N.
		/// </summary>
		public void SetXData(int Row, double[] data, long Start, long Stop)
		{
			double sum = 0;
			for (long i = 0; i < Stop - Start; i++)
			{
				X.data[Row * X.Cols + Start + i] = data[i];
				sum += data[i];
			}
			XMean[Row] += sum;
		}
		
		/// <summary>
		/// Turns the sums into means, subtracts them from each row, and runs every channel through
		/// a FilterManagerEx when any filter is defined. Returns false without X, on cancel, or
		/// when filtering leaves every sample zero, and true otherwise. XMean is divided in place,
		/// so the means are right only on the first call after all SetXData calls.
		/// </summary>
		public bool NormalizeAndFilter()
		{
			if (X == null)
			{
				return false;
			}

			// Calc mean values
			for (int i = 0; i < XMean.Length; i++)
			{
				XMean[i] /= N;
			}
			
			// Centering data
			for (int k = 0; k < C; k++)
			{
				// A row whose mean is zero is already centered and is skipped.
				if (XMean[k] != 0)
				{
					for (int l = 0; l < N; l++)
					{
						X.data[k * N + l] = X.data[k * N + l] - XMean[k];
					}
				}
			}
			

			FilterManagerEx fmex = new FilterManagerEx(C, 1, N);

			bool NotEmpty = LowCut.Defined || HighCut.Defined || Notch.Defined;
			// Starts true so that an unfiltered run succeeds; with filters it is reset and becomes
			// true only when some filtered sample is nonzero.
			bool negative = true;

			if (NotEmpty)
			{
				negative = false;

				if (DebugEnabled)
				{
					Console.WriteLine("ICA Filters");
					Console.WriteLine("LOW PASS " + (HighCut.Defined ? HighCut.ToString() : "none"));
					Console.WriteLine("HIGH PASS " + (LowCut.Defined ? LowCut.ToString() : "none"));
					Console.WriteLine("NOTCH " + (Notch.Defined ? Notch.ToString() : "none"));
				}

				for (int ch = 0; ch < C; ch++)
				{
					if (HighCut.Defined)
					{
						fmex.filterGroup[ch].LowFilter = FilterManager.ComputeLow(SamplingFrequency,
							HighCut.Freq, 2, true);
					}
					else
					{
						fmex.filterGroup[ch].LowFilter = null;
					}
					if (LowCut.Defined)
					{
						fmex.filterGroup[ch].HighFilter = FilterManager.ComputeHigh(SamplingFrequency,
							LowCut.Freq, true);
					}
					else
					{
						fmex.filterGroup[ch].HighFilter = null;
					}
					if (Notch.Defined)
					{
						fmex.filterGroup[ch].NotchFilterList = FilterManager.ComputeNotchArray(SamplingFrequency,
							Notch, true);
					}
					else
					{
						fmex.filterGroup[ch].NotchFilterList = null;
					}
				}
				// One float buffer serves all channels: each row is converted to float, filtered
				// in place and written back, so filtered X has float precision.
				float[] dataseg = new float[N];

				for (int ch = 0; ch < C; ch++)
				{
					for (int i = 0; i < N; i++)
					{
						dataseg[i] = (float)X.data[ch * N + i];
					}
					fmex.ProcessDataChannel(dataseg, ch, 0, 0, N, true, true, true);

					// Cancelling here leaves the earlier rows filtered and the later ones
					// unfiltered.
					if (Cancelled) return false;

					for (int i = 0; i < N; i++)
					{
						X.data[ch * N + i] = dataseg[i];
						if (dataseg[i] != 0) negative = true;
					}
				}
			}
			return negative;
		}

		private void CreateZMatrix(int Rows, long Cols)
		{
			Z = new MatrixRack<double, GenericOperations_Double>(Rows, Cols);
		}

		/// <summary>
		/// Eigendecomposes the covariance of X into eigenvalues λ and eigenvectors V, then builds
		/// whiter = diag(1/√λ)·Vᵀ and dewhiter = V·diag(√λ). A non-positive eigenvalue gets 0 in
		/// both diagonals, which drops that direction. For example, λ = 4 gives the factors 2 and
		/// 0.5, while λ = 0 gives 0 and 0. Returns false without X, when the decomposition yields
		/// no values, or on cancel.
		/// </summary>
		private bool CreateWhitening()
		{
			whiter = null;
			dewhiter = null;

			if (X == null)
			{
				return false;
			}
			MatrixRack<double, GenericOperations_Double> X1 = X.Covariance(); // Covariance matrix (CxC)
			double[] values = null;
			MatrixRack<double, GenericOperations_Double> vectors = X1.EigenValueDecomposition(ref values); // EigenVectors (CxC)
			if (values == null)
			{
				return false;
			}
			if (Cancelled) return false;
			// -----------------------


			int E = values.Length;

			whiter = new MatrixRack<double, GenericOperations_Double>(E, E);
			dewhiter = new MatrixRack<double, GenericOperations_Double>(E, E);

			double[] diag = new double[values.Length];
			double[] dediag = new double[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] > 0)
				{
					diag[i] = (float)Math.Sqrt(values[i]);
					dediag[i] = 1.0f / diag[i];
				}
			}
			
			MatrixRack<double, GenericOperations_Double> DIAG = MatrixRack<double, GenericOperations_Double>.Diagonalize(diag);
			MatrixRack<double, GenericOperations_Double> DEDIAG = MatrixRack<double, GenericOperations_Double>.Diagonalize(dediag);

			whiter = DEDIAG * vectors.Transpose();
			dewhiter = vectors * DIAG;

			return true;
		}


		/// <summary>
		/// Clears Z, rebuilds the whitening matrices and forms Z, leaving Z null when whitening
		/// fails; SolveDeflate then reports NoData. X is expected to be centered already by
		/// NormalizeAndFilter.
		/// </summary>
		public bool CreateWhitenedData()
		{
			if (X == null)
			{
				return false;
			}
			Z = null;

			if (!CreateWhitening())
			{
				return false;
			}
			// Z takes whiter's row count and X's column count, one whitened sample per column.
			Z = whiter * X; // Whitenning!
			return true;
		}
		
		public MatrixRack<double, GenericOperations_Double> ResultW { get; private set; }
		public MatrixRack<double, GenericOperations_Double> ResultA { get; private set; }

		/// <summary>
		/// Static, so all instances share it, and each Solve reseeds it for every instance.
		/// </summary>
		static private Random guessrnd = new Random();

		/// <summary>
		/// Draws an integer in 0..99999 and scales it into [Xmin, Xmax) in steps of 1/100000 of the
		/// range; with −1..1, a draw of 50000 gives 0. Both overloads use guessrnd, so their values
		/// follow the seed set in Solve.
		/// </summary>
		static private float GetRandom(float Xmin, float Xmax)
		{
			int maxval = 100000;
			float rnd = guessrnd.Next(maxval);

			return (Xmax - Xmin) * rnd / maxval + Xmin;
		}
		static private double GetRandom(double Xmin, double Xmax)
		{
			int maxval = 100000;
			double rnd = guessrnd.Next(maxval);

			return (Xmax - Xmin) * rnd / maxval + Xmin;
		}


		private MatrixRack<double, GenericOperations_Double> CreateGuessOrthogonalizedMatrix(int Size)
		{
			double dev = RandomSpread / 2;
			if (dev == 0) dev = 0.5f;
			MatrixRack<double, GenericOperations_Double> A = new MatrixRack<double, GenericOperations_Double>(Size, Size);
			for (int i = 0; i < A.Size; i++)
			{
				A.data[i] = GetRandom(-dev, dev);
			}
			A = A.Ortogonalize();
			A = A.Normalize();
			return A;
		}

		private double VectorNorm(double[] v)
		{
			double nv = 0;
			for (int i = 0; i < v.Length; i++)
			{
				nv += v[i] * v[i];
			}
			nv = Math.Sqrt(nv);
			return nv;
		}

		/// <summary>
		/// Scales v to unit length in place; a zero vector is left unchanged rather than divided by
		/// zero.
		/// </summary>
		private void NormalizeVector(double[] v)
		{
			double nv = VectorNorm(v);
			if (nv != 0)
			{
				for (int i = 0; i < v.Length; i++)
				{
					v[i] /= nv;
				}
			}
		}


		/// <summary>
		/// Picks the seed, sets the convergence threshold, reseeds guessrnd and runs SolveDeflate.
		/// CreateWhitenedData must have succeeded first, or the result is NoData.
		/// </summary>
		public ICA_SolveResult Solve()
		{
			int curseed = RandomSeed;
			if (curseed == 0) curseed = Environment.TickCount;

			epsilon = DivergenceFactor;

			if (DebugEnabled)
			{
				Console.WriteLine("ICA parameters...");
				Console.WriteLine("Method = " + Method.ToString());
				Console.WriteLine("Eps = " + epsilon.ToString());
				Console.WriteLine("Seed = " + curseed.ToString());
			}

			guessrnd = new Random(curseed);

			int starttick = Environment.TickCount; // DEBUG

			ICA_SolveResult rslt = SolveDeflate();

			if (DebugEnabled)
			{
				Console.WriteLine("ICA solve time: " + (Environment.TickCount - starttick).ToString()); // DEBUG
			}
			return rslt;
		}

		
		private delegate MatrixRack<double, GenericOperations_Double> GuessFunction(MatrixRack<double, GenericOperations_Double> B);

		/// <summary>
		/// Fixed-point update for g(u) = u³: w⁺ = Z·(Zᵀw)³/N − 3w. Here 3 is the mean of g′(u) =
		/// 3u² on whitened unit-variance data. The caller normalizes the result.
		/// </summary>
		private MatrixRack<double, GenericOperations_Double> CubeGuessFunction(MatrixRack<double, GenericOperations_Double> w)
		{
			MatrixRack<double, GenericOperations_Double> ztw3 = (Z.Transpose() * w) ^ 3;
			MatrixRack<double, GenericOperations_Double> w3 = w * 3;

			w = (Z * ztw3) / (float)N - w3;
			return w;
		}

		/// <summary>
		/// Fixed-point update for g(u) = tanh(u). Each projection entry is replaced by its tanh,
		/// Gderiv sums g′ = 1 − tanh², and the result (Z·g − Gderiv·w)/N estimates E[z·g(wᵀz)] −
		/// E[g′]·w.
		/// </summary>
		private MatrixRack<double, GenericOperations_Double> TanhGuessFunction(MatrixRack<double, GenericOperations_Double> w)
		{
			MatrixRack<double, GenericOperations_Double> ztw = Z.TransMul(w, true);
			double Gderiv = 0;
			for (int i = 0; i < ztw.Size; i++)
			{
				ztw.data[i] = Math.Tanh(ztw.data[i]);
				Gderiv += 1 - ztw.data[i] * ztw.data[i];
			}

			return (Z * ztw - Gderiv * w) / (double)N;
		}
		/// <summary>
		/// Same update with g(u) = u·exp(−a·u²/2) and g′(u) = (1 − a·u²)·exp(−a·u²/2), where a = 1;
		/// for u = 1, g ≈ 0.607 and g′ = 0. The local float N shadows the field.
		/// </summary>
		private MatrixRack<double, GenericOperations_Double> GaussGuessFunction(MatrixRack<double, GenericOperations_Double> w)
		{
			float a = 1.0f;
			float N = this.N;

			MatrixRack<double, GenericOperations_Double> ztw = Z.Transpose() * w;
			MatrixRack<double, GenericOperations_Double> ztwow2 = ztw ^ 2;

			double gdsum = 0;

			MatrixRack<double, GenericOperations_Double> GZ = new MatrixRack<double, GenericOperations_Double>(ztw.Rows, (long)ztw.Cols);
			for (int i = 0; i < GZ.Size; i++)
			{
				double e = Math.Exp(-a * ztwow2.data[i] / 2);
				GZ.data[i] = ztw.data[i] * e;
				double gd = (1 - a * ztwow2.data[i]) * e;
				gdsum += gd;
			}

			return (Z * GZ - gdsum * w) / N;

		}

		/// <summary>
		/// Searches for one unit vector w of length C orthogonal to the columns of B. It starts
		/// from random entries in [−1, 1), then repeats projection, normalization and the chosen
		/// update until w matches the previous iterate within epsilon. IterationCount returns the
		/// number of updates made, and each update adds one to the progress meter. Returns
		/// InvalidData on NaN or infinity, Cancelled on cancel, or IterationsExceed after
		/// Iterations updates.
		/// </summary>
		private GuessResult Guess(ICAMethod method, int Iterations, MatrixRack<double, GenericOperations_Double> B, ref MatrixRack<double, GenericOperations_Double> w, 
			ref int IterationCount)
		{
			GuessFunction guessfunc = null;
			switch (method)
			{
				case ICAMethod.METHOD_CUBE:
					guessfunc = CubeGuessFunction;
					break;
				case ICAMethod.METHOD_TANH:
					guessfunc = TanhGuessFunction;
					break;
				case ICAMethod.METHOD_GAUSS:
					guessfunc = GaussGuessFunction;
					break;
			}

			// Random number is required - with 0 mean
			for (int i = 0; i < C; i++)
			{
				w.data[i] = GetRandom(-1.0f, 1.0f);
			}
			NormalizeVector(w.data);
            // blind component removing
            w = w - B * B.Transpose() * w; // blind component removing
            NormalizeVector(w.data);
			
			MatrixRack<double, GenericOperations_Double> Wt = new MatrixRack<double, GenericOperations_Double>(C, 1);

			IterationCount = 0;
			while (IterationCount < Iterations)
			{
				// The update alone does not preserve orthogonality, so each pass projects out the
				// components already found.
				w = w - B * B.Transpose() * w; // blind component removing
				NormalizeVector(w.data);

				// Check values are valid or not
				for (int i = 0; i < w.data.Length; i++)
				{
					if (Double.IsNaN(w.data[i]) || Double.IsInfinity(w.data[i]))
					{
						return GuessResult.InvalidData;
					}
				}

				// In ICA the sign of a component is arbitrary, so converging to −w also counts. On
				// the first pass Wt is zero and dch is 1, so there is no exit unless epsilon
				// exceeds 1.
				double dch = VectorNorm((w - Wt).data);
				double dch2 = VectorNorm((w + Wt).data);

				if (dch < epsilon || dch2 < epsilon)
				{
					if (DebugEnabled)
					{
						Console.WriteLine("Divergence at " + IterationCount.ToString());
					}

					return GuessResult.OK;
				}

				Wt.Copy(w);

				w = guessfunc(w);
				NormalizeVector(w.data);

				IterationCount++;
				if (ProgressMeterFunction != null)
				{
					ProgressMeterFunction(ProgressMeterCommand.PROGRESS_DONE_ADD, 1); // DONE!
				}

				if (Cancelled)
				{
					return GuessResult.Cancelled;
				}
			}

			if (DebugEnabled)
			{
				Console.WriteLine("Divergence failed!!!!");
			}

			return GuessResult.IterationsExceed;
		}

		// Many times I saw the situation, when SolveDeflate algorithm is never worked, so it required to create some automated correction mechanism :
		//
		// 
		// Let's create N selected pairs of algorithm and Min/Max iteration count. We can try each algorighm with its counts
		// to get best setup.
		// 

	




		private ICA_SolveResult SolveDeflate()
		{
			// For each of the C components, tries the MethodList entries in order until Guess
			// returns OK, then stores w as column comp of A and as row comp of the
			// zero-initialized Result, computed as (whiterᵀ·w)ᵀ = wᵀ·whiter. A also serves as the
			// deflation basis passed to Guess, so each new component is orthogonal to the earlier
			// ones. ResultA = dewhiter·A maps the components back to the input space.
			if (Z == null)
			{
				return ICA_SolveResult.NoData;
			}

			ResultW = null;
			ResultA = null;


			MatrixRack<double, GenericOperations_Double> B = new MatrixRack<double, GenericOperations_Double>(whiter.Rows, whiter.Cols);
			MatrixRack<double, GenericOperations_Double> A = CreateGuessOrthogonalizedMatrix(B.Rows);
			
			MatrixRack<double, GenericOperations_Double> ww = whiter.Transpose();


			//--------------------------------------------------
			// Set zero to the matrix to be sure everything will be calculated
			for (int i = 0; i < A.Size; i++)
			{
				// Zero columns add nothing to the B·Bᵀ·w projection, so unfilled slots never
				// constrain the search; the random fill still advances guessrnd.
				A.data[i] = 0;
			}
			//--------------------------------------------------

			MatrixRack<double, GenericOperations_Double> Result = A.Transpose() * whiter;

			
			int DoneIteration = 0;

			for (int comp = 0; comp < C; comp++)
			{
				
				if (ProgressMeterFunction != null)
				{
					// ExtractStr_ is formatted with the 1-based component number.
					ProgressMeterFunction(ProgressMeterCommand.PROGRESS_SET_TEXT, 0, String.Format(ExtractStr_, comp + 1)); // Set Text
				}

				if (DebugEnabled)
				{
					Console.WriteLine("Component " + comp.ToString());
				}

				MatrixRack<double, GenericOperations_Double> rslt = new MatrixRack<double, GenericOperations_Double>(C, 1);

				GuessResult gres = GuessResult.Unknown;
				// Entries after a success skip Guess but still report their full Iterations, and
				// tried entries report only the remainder, because Guess has already added one per
				// update. For example, with entries of 100 and 200 where the first converges after
				// 30, the meter gets 30 + 70 + 200. An uncancelled component therefore advances
				// the meter by the list total.
				foreach (var methodlist in MethodList)
				{
					int iters = methodlist.Iterations;
					// Attempt to guess next component
					if (gres != GuessResult.OK)
					{
						if (DebugEnabled)
						{
							Console.WriteLine("trying " + methodlist.ToString());
						}

						int dline = 0;
						gres = Guess(methodlist.Method, methodlist.Iterations, A, ref rslt, ref dline);

						iters = methodlist.Iterations - dline;
					}

					if (ProgressMeterFunction != null)
					{
						ProgressMeterFunction(ProgressMeterCommand.PROGRESS_DONE_ADD, iters); // DONE!
					}

					if (Cancelled)
					{
						break;
					}

				}


				// When no entry converges, the component counts as failed but its last vector is
				// still stored, so every slot of A and Result is filled.
				if (gres != GuessResult.OK)
				{
					// Component is not existed
					if (DebugEnabled)
					{
						Console.WriteLine("COMPONENT FAIL");
					}
					DoneIteration++;
					gres = GuessResult.OK;
				}

				if (gres == GuessResult.OK)
				{
					A.SetCol(comp, rslt.data);
					Result.SetRow(comp, (ww * rslt).data);
				}

				if (Cancelled)
				{
					return ICA_SolveResult.Cancelled;
				}
			}
			ResultW = Result;
			ResultA = dewhiter * A;

			return ICA_SolveResult.OK;
		}

		/// <summary>
		/// Ordered fallback list of methods and iteration limits; it must be assigned before Solve,
		/// since SolveDeflate enumerates it.
		/// </summary>
		public List<ICAMethodDescription> MethodList = null;
		public string ExtractStr_ = "{0}";
	}
}
