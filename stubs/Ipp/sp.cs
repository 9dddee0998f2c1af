// Stand-in for Intel IPP's signal processing calls (class ipp.sp): each call the project makes,
// with IPP's argument order, computed in managed code.
using System;

namespace Ralvidor.Ipp
{
    public static unsafe class sp
    {
        // ---------------------------------------------------------------- vectors
        public static IppStatus ippsSet_32f(float val, float* pDst, int len)
        {
            // A len of zero or less writes nothing and still gives ippStsNoErr here, as in the
            // other vector calls of this class, unlike IPP, which returns ippStsSizeErr for such a
            // length.
            if (pDst == null) return IppStatus.ippStsNullPtrErr;
            for (int i = 0; i < len; i++) pDst[i] = val;
            return IppStatus.ippStsNoErr;
        }

        /// <summary>pSrcDst[i] *= pSrc[i].</summary>
        public static IppStatus ippsMul_32f_I(float* pSrc, float* pSrcDst, int len)
        {
            if (pSrc == null || pSrcDst == null) return IppStatus.ippStsNullPtrErr;
            for (int i = 0; i < len; i++) pSrcDst[i] *= pSrc[i];
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsSum_32f(float* pSrc, int len, float* pSum, IppHintAlgorithm hint)
        {
            // The hint is ignored in this stub: the sum always accumulates in double and is
            // rounded to float once at the end, whereas in IPP the hint chooses between a faster
            // and a more accurate method.
            if (pSrc == null || pSum == null) return IppStatus.ippStsNullPtrErr;
            double sum = 0;
            for (int i = 0; i < len; i++) sum += pSrc[i];
            *pSum = (float)sum;
            return IppStatus.ippStsNoErr;
        }

        /// <summary>pDst[i] = re[i]^2 + im[i]^2.</summary>
        public static IppStatus ippsPowerSpectr_32f(float* pSrcRe, float* pSrcIm, float* pDst, int len)
        {
            if (pSrcRe == null || pSrcIm == null || pDst == null) return IppStatus.ippStsNullPtrErr;
            for (int i = 0; i < len; i++) pDst[i] = pSrcRe[i] * pSrcRe[i] + pSrcIm[i] * pSrcIm[i];
            return IppStatus.ippStsNoErr;
        }

        /// <summary>pDst[n] = sum over i of pSrc1[i] * pSrc2[i + n + lowLag], for n below dstLen; samples outside pSrc2 count as zero.</summary>
        public static IppStatus ippsCrossCorr_32f(float* pSrc1, int src1Len, float* pSrc2, int src2Len, float* pDst, int dstLen, int lowLag)
        {
            if (pSrc1 == null || pSrc2 == null || pDst == null) return IppStatus.ippStsNullPtrErr;
            for (int n = 0; n < dstLen; n++)
            {
                double sum = 0;
                int lag = n + lowLag;
                for (int i = 0; i < src1Len; i++)
                {
                    int j = i + lag;
                    if (j >= 0 && j < src2Len) sum += pSrc1[i] * pSrc2[j];
                }
                pDst[n] = (float)sum;
            }
            return IppStatus.ippStsNoErr;
        }

        // ---------------------------------------------------------------- windows (in place, over len samples)
        delegate double WindowFunction(double x);   // x runs 0..1 over the window

        static IppStatus Window(float* pSrcDst, int len, WindowFunction w)
        {
            if (pSrcDst == null) return IppStatus.ippStsNullPtrErr;
            if (len < 3) return IppStatus.ippStsSizeErr;
            for (int n = 0; n < len; n++) pSrcDst[n] *= (float)w((double)n / (len - 1));
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsWinHann_32f_I(float* pSrcDst, int len)
        {
            return Window(pSrcDst, len, x => 0.5 - 0.5 * Math.Cos(2 * Math.PI * x));
        }

        public static IppStatus ippsWinHamming_32f_I(float* pSrcDst, int len)
        {
            return Window(pSrcDst, len, x => 0.54 - 0.46 * Math.Cos(2 * Math.PI * x));
        }

        public static IppStatus ippsWinBlackmanStd_32f_I(float* pSrcDst, int len)
        {
            return Window(pSrcDst, len, x => 0.42 - 0.5 * Math.Cos(2 * Math.PI * x) + 0.08 * Math.Cos(4 * Math.PI * x));
        }

        public static IppStatus ippsWinBartlett_32f_I(float* pSrcDst, int len)
        {
            return Window(pSrcDst, len, x => 1 - Math.Abs(2 * x - 1));
        }

        public static IppStatus ippsWinKaiser_32f_I(float* pSrcDst, int len, float alpha)
        {
            double norm = BesselI0(alpha);
            return Window(pSrcDst, len, x => BesselI0(alpha * Math.Sqrt(Math.Max(0, 1 - (2 * x - 1) * (2 * x - 1)))) / norm);
        }

        static double BesselI0(double x)
        {
            double sum = 1, term = 1;
            for (int k = 1; k < 50; k++)
            {
                term *= (x / (2 * k)) * (x / (2 * k));
                sum += term;
                if (term < sum * 1e-16) break;
            }
            return sum;
        }

        // ---------------------------------------------------------------- complex FFT on split re/im arrays
        const int IPP_FFT_DIV_FWD_BY_N = 1, IPP_FFT_DIV_INV_BY_N = 2, IPP_FFT_DIV_BY_SQRTN = 4;

        /// <summary>A transform of 2^order points; flag says which direction is divided by N (or both by sqrt N).</summary>
        public static IppStatus ippsFFTInitAlloc_C_32f(IppsFFTSpec_C_32f** ppFFTSpec, int order, int flag, IppHintAlgorithm hint)
        {
            if (ppFFTSpec == null) return IppStatus.ippStsNullPtrErr;
            if (order < 0 || order > 27) return IppStatus.ippStsFftOrderErr;
            *ppFFTSpec = (IppsFFTSpec_C_32f*)Handles.Add(new FftSpec { Order = order, Flag = flag });
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsFFTFree_C_32f(IppsFFTSpec_C_32f* pFFTSpec)
        {
            // Freeing a null or unknown spec still gives ippStsNoErr in this stub, unlike IPP,
            // which reports ippStsNullPtrErr for a null spec pointer.
            Handles.Free(pFFTSpec);
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsFFTFwd_CToC_32f_I(float* pSrcDstRe, float* pSrcDstIm, IppsFFTSpec_C_32f* pFFTSpec, byte* pBuffer)
        {
            return Fft(pSrcDstRe, pSrcDstIm, pFFTSpec, false);
        }

        public static IppStatus ippsFFTInv_CToC_32f_I(float* pSrcDstRe, float* pSrcDstIm, IppsFFTSpec_C_32f* pFFTSpec, byte* pBuffer)
        {
            return Fft(pSrcDstRe, pSrcDstIm, pFFTSpec, true);
        }

        static IppStatus Fft(float* re, float* im, IppsFFTSpec_C_32f* pSpec, bool inverse)
        {
            FftSpec spec = Handles.Get<FftSpec>(pSpec);
            // A null spec is looked up like an unknown one and gives ippStsContextMatchErr here,
            // as do null states in the FIR and IIR calls below, whereas IPP reports
            // ippStsNullPtrErr for a null pointer.
            if (spec == null) return IppStatus.ippStsContextMatchErr;
            if (re == null || im == null) return IppStatus.ippStsNullPtrErr;
            int n = 1 << spec.Order;
            double[] r = new double[n], m = new double[n];
            for (int i = 0; i < n; i++) { r[i] = re[i]; m[i] = im[i]; }
            // bit-reversal permutation
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    double t = r[i]; r[i] = r[j]; r[j] = t;
                    t = m[i]; m[i] = m[j]; m[j] = t;
                }
            }
            // butterflies: forward uses exp(-2 pi i k / len), inverse exp(+2 pi i k / len)
            for (int len = 2; len <= n; len <<= 1)
            {
                double angle = (inverse ? 2 : -2) * Math.PI / len;
                for (int start = 0; start < n; start += len)
                {
                    for (int k = 0; k < len / 2; k++)
                    {
                        double wr = Math.Cos(angle * k), wi = Math.Sin(angle * k);
                        int a = start + k, b = a + len / 2;
                        double xr = r[b] * wr - m[b] * wi, xi = r[b] * wi + m[b] * wr;
                        r[b] = r[a] - xr; m[b] = m[a] - xi;
                        r[a] += xr; m[a] += xi;
                    }
                }
            }
            double scale = 1;
            if ((spec.Flag & IPP_FFT_DIV_BY_SQRTN) != 0) scale = 1 / Math.Sqrt(n);
            else if (inverse ? (spec.Flag & IPP_FFT_DIV_INV_BY_N) != 0 : (spec.Flag & IPP_FFT_DIV_FWD_BY_N) != 0) scale = 1.0 / n;
            for (int i = 0; i < n; i++) { re[i] = (float)(r[i] * scale); im[i] = (float)(m[i] * scale); }
            return IppStatus.ippStsNoErr;
        }

        // ---------------------------------------------------------------- FIR, one sample at a time
        /// <summary>A FIR of tapsLen taps; the delay line (tapsLen values, newest first) starts from pDlyLine, or zero when null.</summary>
        public static IppStatus ippsFIRInitAlloc_64f(IppsFIRState_64f** ppState, double* pTaps, int tapsLen, double* pDlyLine)
        {
            if (ppState == null || pTaps == null) return IppStatus.ippStsNullPtrErr;
            if (tapsLen < 1) return IppStatus.ippStsSizeErr;
            FirState state = new FirState { Taps = new double[tapsLen], Delay = new double[tapsLen] };
            for (int i = 0; i < tapsLen; i++)
            {
                state.Taps[i] = pTaps[i];
                if (pDlyLine != null) state.Delay[i] = pDlyLine[i];
            }
            *ppState = (IppsFIRState_64f*)Handles.Add(state);
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsFIRFree_64f(IppsFIRState_64f* pState)
        {
            Handles.Free(pState);
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsFIRSetDlyLine_64f(IppsFIRState_64f* pState, double* pDlyLine)
        {
            FirState state = Handles.Get<FirState>(pState);
            if (state == null) return IppStatus.ippStsContextMatchErr;
            for (int i = 0; i < state.Delay.Length; i++) state.Delay[i] = pDlyLine == null ? 0 : pDlyLine[i];
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsFIRGetDlyLine_64f(IppsFIRState_64f* pState, double* pDlyLine)
        {
            FirState state = Handles.Get<FirState>(pState);
            if (state == null) return IppStatus.ippStsContextMatchErr;
            if (pDlyLine == null) return IppStatus.ippStsNullPtrErr;
            for (int i = 0; i < state.Delay.Length; i++) pDlyLine[i] = state.Delay[i];
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsFIROne_64f(double src, double* pDstVal, IppsFIRState_64f* pState)
        {
            FirState state = Handles.Get<FirState>(pState);
            if (state == null) return IppStatus.ippStsContextMatchErr;
            if (pDstVal == null) return IppStatus.ippStsNullPtrErr;
            double[] d = state.Delay;
            Array.Copy(d, 0, d, 1, d.Length - 1);
            d[0] = src;
            double y = 0;
            for (int k = 0; k < d.Length; k++) y += state.Taps[k] * d[k];
            *pDstVal = y;
            return IppStatus.ippStsNoErr;
        }

        // ---------------------------------------------------------------- IIR, one sample at a time
        /// <summary>
        /// Butterworth low-pass of the given order with cutoff rFreq (a fraction of the sampling
        /// frequency, below 0.5), by the bilinear transform; writes b0..bN then a0..aN (a0 = 1).
        /// </summary>
        public static IppStatus ippsIIRGenLowpass_64f(double rFreq, double ripple, int order, double* pTaps, IppsIIRFilterType filterType)
        {
            if (pTaps == null) return IppStatus.ippStsNullPtrErr;
            if (order < 1 || rFreq <= 0 || rFreq >= 0.5) return IppStatus.ippStsBadArgErr;
            double wc = Math.Tan(Math.PI * rFreq);
            // a(z) = prod (1 - z_k z^-1) over the digital poles, as complex coefficients
            double[] ar = new double[order + 1], ai = new double[order + 1];
            ar[0] = 1;
            for (int k = 0; k < order; k++)
            {
                double theta = Math.PI * (2 * k + order + 1) / (2 * order);
                double pr = wc * Math.Cos(theta), pi = wc * Math.Sin(theta);
                // z = (1 + p) / (1 - p)
                double nr = 1 + pr, ni = pi, dr = 1 - pr, di = -pi;
                double den = dr * dr + di * di;
                double zr = (nr * dr + ni * di) / den, zi = (ni * dr - nr * di) / den;
                for (int j = k + 1; j >= 1; j--)
                {
                    double tr = ar[j - 1] * zr - ai[j - 1] * zi, ti = ar[j - 1] * zi + ai[j - 1] * zr;
                    ar[j] -= tr;
                    ai[j] -= ti;
                }
            }
            // b(z) = g (1 + z^-1)^N with unit gain at DC
            double[] b = new double[order + 1];
            b[0] = 1;
            for (int k = 0; k < order; k++)
                for (int j = k + 1; j >= 1; j--) b[j] += b[j - 1];
            double asum = 0, bsum = 0;
            for (int j = 0; j <= order; j++) { asum += ar[j]; bsum += b[j]; }
            for (int j = 0; j <= order; j++)
            {
                pTaps[j] = b[j] * asum / bsum;
                pTaps[order + 1 + j] = ar[j];
            }
            return IppStatus.ippStsNoErr;
        }

        /// <summary>An IIR of the given order from taps b0..bN, a0..aN; the delay line (order values) starts from pDlyLine, or zero when null.</summary>
        public static IppStatus ippsIIRInitAlloc_64f(IppsIIRState_64f** ppState, double* pTaps, int order, double* pDlyLine)
        {
            if (ppState == null || pTaps == null) return IppStatus.ippStsNullPtrErr;
            if (order < 1) return IppStatus.ippStsSizeErr;
            double a0 = pTaps[order + 1];
            if (a0 == 0) return IppStatus.ippStsBadArgErr;
            IirState state = new IirState { B = new double[order + 1], A = new double[order + 1], Delay = new double[order] };
            for (int j = 0; j <= order; j++)
            {
                state.B[j] = pTaps[j] / a0;
                state.A[j] = pTaps[order + 1 + j] / a0;
            }
            for (int j = 0; j < order; j++) state.Delay[j] = pDlyLine == null ? 0 : pDlyLine[j];
            *ppState = (IppsIIRState_64f*)Handles.Add(state);
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsIIRFree_64f(IppsIIRState_64f* pState)
        {
            Handles.Free(pState);
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsIIRSetDlyLine_64f(IppsIIRState_64f* pState, double* pDlyLine)
        {
            IirState state = Handles.Get<IirState>(pState);
            if (state == null) return IppStatus.ippStsContextMatchErr;
            for (int j = 0; j < state.Delay.Length; j++) state.Delay[j] = pDlyLine == null ? 0 : pDlyLine[j];
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsIIRGetDlyLine_64f(IppsIIRState_64f* pState, double* pDlyLine)
        {
            IirState state = Handles.Get<IirState>(pState);
            if (state == null) return IppStatus.ippStsContextMatchErr;
            if (pDlyLine == null) return IppStatus.ippStsNullPtrErr;
            for (int j = 0; j < state.Delay.Length; j++) pDlyLine[j] = state.Delay[j];
            return IppStatus.ippStsNoErr;
        }

        public static IppStatus ippsIIROne_64f(double src, double* pDstVal, IppsIIRState_64f* pState)
        {
            IirState state = Handles.Get<IirState>(pState);
            if (state == null) return IppStatus.ippStsContextMatchErr;
            if (pDstVal == null) return IppStatus.ippStsNullPtrErr;
            double[] d = state.Delay;
            int n = d.Length;
            double y = state.B[0] * src + d[0];
            for (int j = 0; j < n - 1; j++) d[j] = d[j + 1] + state.B[j + 1] * src - state.A[j + 1] * y;
            d[n - 1] = state.B[n] * src - state.A[n] * y;
            *pDstVal = y;
            return IppStatus.ippStsNoErr;
        }
    }
}
