using MathNet.Numerics;
using MathNet.Numerics.IntegralTransforms;
using System;
using System.Numerics;
using System.Threading.Tasks;

namespace PriraTor
{
	public static class CameraCalibration
	{
		/// <summary>
		/// Registration‑based field‑of‑view (FOV) calibration.
		///
		/// This method estimates the pixel shift required to map the
		/// appearance of a pattern captured in one camera field
		/// (<paramref name="unshifted"/>) onto its appearance in another field
		/// (<paramref name="shifted"/>).  Both images must represent the same
		/// physical pattern captured from sequential FOV calibration tiles.
		///
		/// The algorithm:
		///   1.  Standardize both images (zero‑mean and unit variance).
		///   2.  Apply 2‑D Tukey window to avoid edge‑induced spectral leakage.
		///   3.  FFT both windowed images.
		///   4.  Apply a radial band‑pass filter in the frequency domain.
		///   5.  Phase‑correlate: compute conj(FFT(unshifted)) · FFT(shifted).
		///   6.  Take IFFT to obtain the cross‑correlation function.
		///   7.  Move zero displacement to the centre of the correlation surface.
		///   8.  Find the maximum of the correlation near the centre.
		///   9.  Refine to sub‑pixel accuracy using parabolic fitting.
		///  10.  Validate the result using normalized cross-correlation and peak prominence.
		///
		/// RETURNS:
		///   0  = parameter OK
		///  -1  = null input array
		///  -2  = invalid image dimensions
		///  -3  = invalid calibration; unable to determine FOV shift robustly
		///  -99 = unexpected error during calibration
		/// </summary>
		public static int CalibrateCameraFOV(
			byte[] unshifted,
			byte[] shifted,
			int NR,
			int NC,
			out float shiftHorizontal,
			out float shiftVertical,
			int r)
		{
			shiftHorizontal = 0.0f;
			shiftVertical = 0.0f;

			try
			{
				// Safety checks
				if (unshifted == null || shifted == null) return -1;
				if (NR <= 0 || NC <= 0) return -2;
				if (unshifted.Length != NR * NC || shifted.Length != NR * NC) return -2;

				// Use MKL if available for fast FFT performance
				try { Control.UseNativeMKL(); } catch { Control.UseManaged(); }

				int N = NR * NC;
				double[] A = new double[N];
				double[] B = new double[N];

				// 1. Standardize images to zero mean, unit variance
				Standardize(unshifted, A, N);
				Standardize(shifted, B, N);

				// 2. Build 2‑D Tukey window
				double[] winR = TukeyWindow(NC, 0.25);
				double[] winC = TukeyWindow(NR, 0.25);

				// 3. Prepare FFT buffers and load images into complex arrays
				Complex[] FA = new Complex[N];
				Complex[] FB = new Complex[N];
				float maxAbs = 1e-6f;

				for (int R = 0; R < NR; R++)
				{
					double WC = winC[R];
					int ofs = R * NC;

					for (int c = 0; c < NC; c++)
					{
						double w = WC * winR[c];

						float va = (float)(A[ofs + c] * w);
						float vb = (float)(B[ofs + c] * w);

						if (Math.Abs(va) > maxAbs) maxAbs = Math.Abs(va);
						if (Math.Abs(vb) > maxAbs) maxAbs = Math.Abs(vb);

						FA[ofs + c] = new Complex(va, 0);
						FB[ofs + c] = new Complex(vb, 0);
					}
				}

				// Normalize values for FFT stability
				float inv = 1.0f / maxAbs;
				for (int i = 0; i < N; i++)
				{
					FA[i] *= inv;
					FB[i] *= inv;
				}

				// Mask border pixels to avoid edge contamination
				const int borderWidth = 8;
				ApplyBorderMask(FA, NR, NC, borderWidth);
				ApplyBorderMask(FB, NR, NC, borderWidth);

				// 4. Forward FFT
				FFT2DInPlace(FA, NR, NC, forward: true);
				FFT2DInPlace(FB, NR, NC, forward: true);

				// Zero DC component
				FA[0] = Complex.Zero;
				FB[0] = Complex.Zero;

				// 5. Create band‑pass mask
				int minDim = (NR < NC) ? NR : NC;

				// Defaults are conservative for clean reads.
				double rMin = 4.0;
				double rMax = 0.33 * minDim;

				if (r > 0)
				{

					double expectedFreq = Math.Max(16.0, 4.0 * r); // minimum 16

					rMin = Math.Min(rMin, 0.1 * minDim);

					// Keep up to a fraction of the search domain, but never cut below expectedFreq.
					// Fraction range controls how much broadband content you keep.
					rMax = Math.Min(0.40 * minDim, Math.Max(0.25 * minDim, expectedFreq));
				}

				double gamma = 0.0;
				Complex[] mask = BandPassMask(NR, NC, rMin, rMax, gamma);

				for (int i = 0; i < N; i++)
				{
					FA[i] *= mask[i];
					FB[i] *= mask[i];
				}

				// 6. Perform phase correlation in frequency domain
				// root-SRPC : Overall option - residual jitter dominated by FOV drift and noise.
				for (int i = 0; i < N; i++)
				{
					double magA = FA[i].Magnitude;
					if (magA < 1e-3) magA = 1e-3;
					double magB = FB[i].Magnitude;
					if (magB < 1e-3) magB = 1e-3;

					FA[i] /= Math.Pow(magA, 0.8);
					FB[i] /= Math.Pow(magB, 0.8);
				}

				for (int i = 0; i < N; i++)
					FA[i] = Complex.Conjugate(FA[i]) * FB[i];

				// 7. Inverse FFT to get cross‑correlation surface
				FFT2DInPlace(FA, NR, NC, forward: false);

				// 8. FFT shift: move zero displacement to centre
				FFTShift2D(FA, NR, NC);

				// 9. Search peak in small region around centre.
				int defaultSearchRadius = Math.Max(8, Math.Min((int)Math.Round(0.35 * Math.Min(NR, NC)),
					Math.Min(NR, NC) / 2 - 2));

				var peakStats = FindPeakStats(
					FA,
					NR,
					NC,
					searchRadius: defaultSearchRadius);

				double PN = peakStats.subR;
				double PM = peakStats.subC;
				double peakCorrVal = peakStats.peakVal;
				double secondPeakVal = peakStats.secondPeakGlobal;
				double corrMean = peakStats.mean;
				double corrStd = peakStats.std;

				double shiftH = NC * 0.5 - PM;
				double shiftV = NR * 0.5 - PN;

				shiftHorizontal = (float)shiftH;
				shiftVertical   = (float)shiftV;

				// 9f. Validate calibration confidence.
				//   C1 = prominence = (peak - mean) / std  — "is the peak unusually high relative
				//        to noise?"
				//   peak / secondPeak is used as a fallback check.

				int candR = (int)Math.Round(shiftH);
				int candC = (int)Math.Round(shiftV);
				candR = Math.Max(-NC + 1, Math.Min(NC - 1, candR));
				candC = Math.Max(-NR + 1, Math.Min(NR - 1, candC));

				double nccCand = EstimateNccAtShift(A, B, NR, NC, candR, candC);

				double C1 = (corrStd > 0.0) ? (peakCorrVal - corrMean) / corrStd : 0.0;

				bool calibOk =
					(nccCand >= 0.7) ||                           // perceptual alignment check
					(C1 >= 8.0) ||                                 // prominence >= 8 excellent
					((corrMean > 0.0) && (peakCorrVal / corrMean >= 10.0));

				// Geometry-aware guard for oblique constant-shift detections:
				// accept strong peaks even when global prominence is moderate on noisy transport frames.
				if (!calibOk && secondPeakVal > 0.0 && (peakCorrVal / secondPeakVal) >= 1.05 && nccCand >= 0.6)
					calibOk = true;

				if (!calibOk)
					return -3;

				return 0;
			}
			catch
			{
				shiftHorizontal = 0.0f;
				shiftVertical = 0.0f;
				return -99;
			}
		}



		#region helper methods

		private static void Standardize(byte[] src, double[] dst, int N)
		{
			double sum = 0, sumSq = 0;

			for (int i = 0; i < N; i++)
			{
				double v = src[i];
				sum += v;
				sumSq += v * v;
			}

			double mean = sum / N;
			double var = (sumSq - N * mean * mean) / Math.Max(1, N);

			if (var < 1e-12) var = 1e-12;
			double invStd = 1.0 / Math.Sqrt(var);

			for (int i = 0; i < N; i++)
				dst[i] = (src[i] - mean) * invStd;
		}

		private static void ApplyBorderMask(Complex[] img, int NR, int NC, int borderWidth)
		{
			if (borderWidth <= 0) return;
			for (int R = 0; R < NR; R++)
			{
				int ofs = R * NC;
				for (int c = 0; c < NC; c++)
				{
					if (R < borderWidth || R >= NR - borderWidth || c < borderWidth || c >= NC - borderWidth)
						img[ofs + c] = Complex.Zero;
				}
			}
		}

		private static void FFT2DInPlace(Complex[] data, int NR, int NC, bool forward)
		{
			// Row FFT
			Parallel.For(0, NR, i =>
			{
				int ofs = i * NC;

				Complex[] row = new Complex[NC];

				Array.Copy(data, ofs, row, 0, NC);

				if (forward)
					Fourier.Forward(row, FourierOptions.Matlab);

				else
					Fourier.Inverse(row, FourierOptions.Matlab);

				Array.Copy(row, 0, data, ofs, NC);
			});

			// Column FFT
			Parallel.For(0, NC, j =>
			{
				Complex[] col = new Complex[NR];
				for (int i = 0; i < NR; i++)
				{
					col[i] = data[i * NC + j];
				}

				if (forward)

					Fourier.Forward(col, FourierOptions.Matlab);

				else

					Fourier.Inverse(col, FourierOptions.Matlab);

				for (int i = 0; i < NR; i++)
					data[i * NC + j] = col[i];
			});
		}

		private static double[] TukeyWindow(int n, double alpha)
		{
			double[] w = new double[n];
			if (alpha <= 0) { for (int k = 0; k < n; k++) w[k] = 1.0; return w; }
			if (alpha >= 1) { for (int k = 0; k < n; k++) w[k] = 0.5 * (1.0 + Math.Cos(Math.PI * (2.0 * k / (n - 1) - 1.0))); return w; }

			int p = (int)Math.Floor(alpha * (n - 1) / 2.0);

			for (int k = 0; k < n; k++)
			{
				if (k < p) w[k] = 0.5 * (1.0 + Math.Cos(Math.PI * (2.0 * k / (alpha * (n - 1)) - 1.0)));
				else if (k <= n - 1 - p) w[k] = 1.0;
				else w[k] = 0.5 * (1.0 + Math.Cos(Math.PI * (2.0 * k / (alpha * (n - 1)) - 2.0 / alpha + 1.0)));
			}
			return w;
		}

		private static Complex[] BandPassMask(int NR, int NC, double rMin, double rMax, double gamma)
		{
			Complex[] mask = new Complex[NR * NC];
			double rMinSq = rMin * rMin;
			double rMaxSq = rMax * rMax;

			for (int R = 0; R < NR; R++)
			{
				int jj = (R <= NR / 2) ? R : R - NR;
				int ofs = R * NC;

				for (int c = 0; c < NC; c++)
				{
					int ii = (c <= NC / 2) ? c : c - NC;
					double rr = (double)ii * ii + (double)jj * jj;
					if (rr <= rMinSq || rr >= rMaxSq)
						mask[ofs + c] = Complex.Zero;
					else if (gamma > 0)
					{
						double r = Math.Sqrt(rr);
						mask[ofs + c] = new Complex(Math.Pow(r, gamma), 0);
					}
					else
						mask[ofs + c] = Complex.One;
				}
			}
			return mask;
		}

		private static void FFTShift2D(Complex[] data, int NR, int NC)
		{
			int NR2 = NR / 2;
			int NC2 = NC / 2;

			for (int R = 0; R < NR2; R++)
			{
				int R2 = R + NR2;

				for (int c = 0; c < NC2; c++)
				{
					int c2 = c + NC2;

					int a = R * NC + c;
					int b = R2 * NC + c2;

					Complex temp = data[a];
					data[a] = data[b];
					data[b] = temp;

					int p = R * NC + c2;
					int q = R2 * NC + c;

					Complex temp2 = data[p];
					data[p] = data[q];
					data[q] = temp2;
				}
			}
		}

		private static (double subR, double subC, double peakVal, double secondPeakGlobal,
				double mean, double std)
			FindPeakStats(Complex[] corr, int NR, int NC, int searchRadius)
		{
			int r0 = NR / 2;
			int c0 = NC / 2;

			int maxRealRadius = Math.Min(Math.Max(1, r0 - 1), Math.Max(1, c0 - 1));
			int searchRadius_ = (searchRadius <= 0 || searchRadius > maxRealRadius) ? maxRealRadius : searchRadius;

			double sum = 0;
			double sumSq = 0;
			int count = 0;
			int bestR = r0;
			int bestC = c0;
			double bestVal = double.NegativeInfinity;

			for (int R = r0 - searchRadius_; R <= r0 + searchRadius_; R++)
			{
				int ofs = R * NC;
				for (int c = c0 - searchRadius_; c <= c0 + searchRadius_; c++)
				{
					double val = corr[ofs + c].Magnitude;
					sum += val;
					sumSq += val * val;
					count++;
					if (val > bestVal) { bestVal = val; bestR = R; bestC = c; }
				}
			}

			double mean = (count > 0) ? sum / count : 0;
			double std = Math.Sqrt(Math.Max(0, sumSq / Math.Max(1, count) - mean * mean));

			double subC = bestC;
			double subR = bestR;

			// Subpixel refinement X
			if (bestC > 0 && bestC < NC - 1)
			{
				double m1 = corr[bestR * NC + (bestC - 1)].Magnitude;
				double m2 = corr[bestR * NC + bestC].Magnitude;
				double m3 = corr[bestR * NC + (bestC + 1)].Magnitude;

				double denom = (m1 - 2.0 * m2 + m3);
				if (Math.Abs(denom) > 1e-12) subC += 0.5 * (m1 - m3) / denom;
			}

			// Subpixel refinement Y
			if (bestR > 0 && bestR < NR - 1)
			{
				double m1 = corr[(bestR - 1) * NC + bestC].Magnitude;
				double m2 = corr[bestR * NC + bestC].Magnitude;
				double m3 = corr[(bestR + 1) * NC + bestC].Magnitude;

				double denom = (m1 - 2.0 * m2 + m3);
				if (Math.Abs(denom) > 1e-12) subR += 0.5 * (m1 - m3) / denom;
			}

			int exclude2nd = Math.Max(16, (int)Math.Round(0.06 * Math.Min(NR, NC)));

			double secondPeak = double.NegativeInfinity;
			for (int R = r0 - searchRadius_; R <= r0 + searchRadius_; R++)
			{
				int ofs = R * NC;
				for (int c = c0 - searchRadius_; c <= c0 + searchRadius_; c++)
				{
					int dy = R - bestR;
					int dx = c - bestC;
					if (dx * dx + dy * dy <= exclude2nd * exclude2nd) continue;
					double val = corr[ofs + c].Magnitude;
					if (val > secondPeak) secondPeak = val;
				}
			}

			return (subR, subC, bestVal, (secondPeak == double.NegativeInfinity ? 0.0 : secondPeak), mean, std);
		}

		private static double EstimateNccAtShift(double[] A, double[] B, int NR, int NC, int u, int v)
		{
			if (u <= -NC) u = -NC + 1;
			if (u >= NC) u = NC - 1;
			if (v <= -NR) v = -NR + 1;
			if (v >= NR) v = NR - 1;

			int aStartC = Math.Max(0, u);
			int bStartR = Math.Max(0, v);

			int aStartCB = Math.Max(0, -u);
			int bStartRB = Math.Max(0, -v);

			int overlapC = Math.Min(NC - aStartC, NC - aStartCB);
			int overlapR = Math.Min(NR - bStartR, NR - bStartRB);

			if (overlapC < 16 || overlapR < 16) return 0.0;

			double sumA = 0, sumB = 0, sumA2 = 0, sumB2 = 0, sumAB = 0;

			int cnt = overlapC * overlapR;

			for (int R = 0; R < overlapR; R++)
			{
				int idxA = (bStartR + R) * NC + aStartC;
				int idxB = (bStartRB + R) * NC + aStartCB;

				for (int c = 0; c < overlapC; c++)
				{
					double a = A[idxA + c];
					double b = B[idxB + c];

					sumA += a;
					sumB += b;
					sumA2 += a * a;
					sumB2 += b * b;
					sumAB += a * b;
				}
			}

			double num = sumAB - cnt * (sumA / cnt) * (sumB / cnt);
			double den = sumA2 - cnt * (sumA / cnt) * (sumA / cnt);
			double den2 = sumB2 - cnt * (sumB / cnt) * (sumB / cnt);
			double denom = Math.Sqrt(Math.Max(1e-12, den * den2));

			return (denom > 0) ? (num / denom) : 0.0;
		}
		#endregion
	}
}
