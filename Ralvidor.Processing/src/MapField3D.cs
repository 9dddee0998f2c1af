/*
 * Builds a lookup table of a Legendre series, uses it to fill a matrix for every electrode pair,
 * inverts that matrix, and then turns electrode values into potentials at the visible map nodes.
 * The base InitParameters calls the overridden CalcPolinom and NodeCoeff, so the table and the
 * per-node coefficients exist before this InitParameters builds and inverts the G matrix.
 * PotentialMap needs InitParameters to have returned true first. The inverse, its column sums and
 * their total are kept between PotentialMap calls.
 */
using System;

namespace Ralvidor.Processing
{
    /// <summary>
    ///  3D сплайнинг
    /// </summary>
    public class MapField3D :
        MapFieldBase
    {
        /// <summary>
        /// After InitParameters this holds the inverted electrode-pair matrix, row-major,
        /// m_nChannelNmb by m_nChannelNmb.
        /// </summary>
        private double[] m_lpdGMatrix;
        private double[] m_lpdGColumnSum;
        private double m_dGTotalSum;

        public MapField3D()
            : base()
        {
            m_lpdGMatrix = null;
            m_lpdGColumnSum = null;
            m_dGTotalSum = 0.0;
        }

        public override void CalcPolinom()
        {
            int k, m, w_pos;
            double[] W = new double[42];
            double x, g, g_mn, p3, p2n;

            for (k = 0; k < 42; k++)
            {
                W[k] = 0;
            }

            // zero input polinom array
            this.m_Polinom = new double[POLINOM_LENGTH];
            for (k = 0; k < POLINOM_LENGTH; k++)
            {
                this.m_Polinom[k] = 0.0;
            }

            // -1 <= x <= 1
            p3 = 0.001; // step
            // Entry k holds the value at x = -1 + 0.001k, giving about 2001 entries inside
            // POLINOM_LENGTH. For unit vectors, PolinomCoeff's index 2000 - 500·d² equals 1000 +
            // 1000·cos, which is the same mapping.
            x = -1.0; // start value 
            k = 0; // polinom array index

            m = 0;
            while (x < (1.0 + 0.001))
            { // step through x
                m++;
                int idx1 = 0;
                int idx2 = 1;
                int idx3 = 2;
                W[idx1] = 1.0;
                W[idx2] = x;
                int idxC = 1;
                int cnst = 3;
                // Legendre recurrence n·P_n = (2n-1)·x·P_(n-1) - (n-1)·P_(n-2) fills W[0..20];
                // cnst tracks 2n-1 and idxC tracks n-1.
                for (w_pos = 2; w_pos < 21; w_pos++)
                {
                    W[idx3] = (x * W[idx2] * cnst - W[idx1] * idxC) / w_pos;
                    idx1++;
                    idx2++;
                    idx3++;
                    idxC++;
                    cnst += 2;
                }
                g_mn = 0.0;
                idx3 = 1;
                // Sums (2n+1)·P_n(x)/(n(n+1))^m for n = 1..20, where m = m_nDegree; for example,
                // with m = 4 the n = 1 term is 3·P_1(x)/16.
                for (w_pos = 1; w_pos <= 20; w_pos++)
                {
                    g = w_pos * (w_pos + 1);
                    p2n = 1;
                    for (int i = 0; i < this.m_nDegree; i++)
                    {
                        p2n *= g;
                    }
                    g_mn = g_mn + (W[idx3] * (2 * w_pos + 1) / (p2n));
                    idx3++;
                }
                this.m_Polinom[k] = 0.25 * g_mn / Math.PI;
                x = x + p3; // пошаг для х
                k++;
            }
        }

        /// <summary>
        ///  расчет полиномов для координат электродов
        /// </summary>
        public override void NodeCoeff()
        {
            int i;
            THREEDCOORD TDNodeCoord;
            int Ndx = 0;
            int NdxC = 0;

            // Coefficients are stored row by row: visible node id and channel i land at
            // id·m_nChannelNmb + i, which is the layout PotentialMap reads.
            for (int id = 0; id < m_nNodeIndexNmb; id++)
            {
                int Index = m_lpNodeIndex[id];
                TDNodeCoord = m_lpNodeTDCoord[Index];
                NdxC = 0;
                for (i = 0; i < this.m_nChannelNmb; i++)
                {
                    m_lpNodeCoef[Ndx] = PolinomCoeff(ref TDNodeCoord, ref m_TDCoord[NdxC], ref m_Polinom); //Считывает каждый коефициент для каждого Nd
                    NdxC = NdxC + 1;
                    Ndx = Ndx + 1;
                }
            }

        }

        /// <summary>
        ///  Замена для инициализации моделей сплайнинга
        /// </summary>
        /// <param name="nDegree">Specifies model degree</param>
        /// <param name="nSize">Map size</param>
        /// <param name="dShrinkFactor">Map emphasis</param>
        /// <param name="nChannelNmb">Number of electrodes</param>
        /// <param name="lpCoord">Coordinates of electrodes</param>
        public bool InitParameters(int nDegree, int nSize, double dShrinkFactor, int nChannelNmb, ref SPHERECOORD[] lpCoord)
        {
            // This method hides the base method rather than overriding it, so a call through a
            // MapFieldBase reference skips the G matrix.
            if (!base.InitParameters(nDegree, nSize, dShrinkFactor, nChannelNmb, ref lpCoord))
            {
                return false;
            }

            m_lpdGMatrix = new double[nChannelNmb * nChannelNmb]; //Выделяет память под массив взаимосвязей 19*19
            m_lpdGColumnSum = new double[nChannelNmb]; //Выделяет память под массив сумм по столбцам
            this.MakeGMatrix(ref m_lpdGMatrix, ref m_TDCoord, m_nChannelNmb, ref m_Polinom);
            // The inversion works in place and returns false when a pivot is exactly zero; the
            // matrix is left partly overwritten in that case.
            if (!InverseMatrix(ref m_lpdGMatrix, m_nChannelNmb))
            {
                return false;
            }
            m_dGTotalSum = GMatrixColumnSum(ref m_lpdGColumnSum, ref m_lpdGMatrix, m_nChannelNmb);
            return true;
        }

        /// <summary>
        ///  Рачет потенциалов, с функцией как у параколоида
        /// </summary>
        /// <param name="lpPotentMap">Calculated map</param>
        /// <param name="lpValues">Values of each electrode</param>
        public void PotentialMap(double[] lpPotentMap, double[] lpValues)
        {
            double C0 = 0.0;
            double[] lpCoeff = new double[128];

            // C0 = Σ colsum_i·v_i / total, and lpCoeff = inverse·(v - C0). For example, if every
            // electrode reads 5, then C0 = 5, every coefficient is 0, and the map is flat at 5.
            C0 = GMatrixCoeff(ref m_lpdGMatrix, ref m_lpdGColumnSum, ref lpValues, ref lpCoeff, m_nChannelNmb, m_dGTotalSum);
            double dSum;
            int Ndx = 0;
            for (int n = 0; n < m_nNodeIndexNmb; n++)
            {
                dSum = C0;
                int id = 0;
                for (int i = 0; i < m_nChannelNmb; i++)
                {
                    dSum += (double)m_lpNodeCoef[Ndx] * lpCoeff[id];
                    id++;
                    Ndx++;
                }
                // Only visible nodes are written, so lpPotentMap needs m_nSize² cells and its
                // other cells keep their old values.
                int idn = m_lpNodeIndex[n];
                lpPotentMap[idn] = dSum;
            }
        }
    }
}
