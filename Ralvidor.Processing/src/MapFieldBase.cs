using System;
using System.Linq;
using System.Text;

namespace Ralvidor.Processing
{
    public class MapFieldBase
    {
        #region Constants

        /// <summary>
        /// Table length covers the index range 0..2000 used by PolinomCoeff.
        /// </summary>
        public const int POLINOM_LENGTH = 2048; //  Длина таблицы полинома

        // max channel number
        public const int MAP_MAX_CHANNELS = 128; //  Максимальное количество каналов равно 128
        #endregion

        #region MapFlags

        public const int MP_FRFILLED = 1;
        public const int MP_BKFILLED = 0;
        public const int MP_ELLIPTIC_SITE = 2;
        public const int MP_RECT_SITE = 0;
        public const int MP_ORIENTATION = 4;

        #endregion

        #region Data resuired to draw splines
        /// <summary>
        ///  массив значений полинома сплайна
        /// </summary>
        public double[] m_Polinom; //  [2048]

        /// <summary>
        ///  флаг, указывающий на то, что полином прочитан с диска
        /// </summary>
        public bool m_IsFilePolinom;
        /// <summary>
        ///  Массив координат (X-Y-Z) узлов карты
        /// </summary>
        public THREEDCOORD[] m_lpNodeTDCoord;
        /// <summary>
        ///  Массив индексов видимых узлов карты
        /// </summary>
        public Int32[] m_lpNodeIndex; //  [71 * 71];
        /// <summary>
        ///  Длина массива m_lpNodeIndex
        /// </summary>
        public Int32 m_nNodeIndexNmb;
        /// <summary>
        ///  Рассчитанные коэффициенты для каждого узла и электрода
        /// </summary>
        public double[] m_lpNodeCoef;

        /// <summary>
        ///  Статус инициализации карты (1 - инициализирована)
        /// </summary>
        public int m_IsInit;
        /// <summary>
        ///  Степень модели сплайна
        /// </summary>
        public int m_nDegree;
        /// <summary>
        ///  Размер карты
        /// </summary>
        public int m_nSize;
        /// <summary>
        ///  Количество электродов
        /// </summary>
        public int m_nChannelNmb;

        #endregion

        // массив сферических координат электродов
        public SPHERECOORD[] m_SPCoord = new SPHERECOORD[MAP_MAX_CHANNELS];

        //массив трехмерных координат электродов
        public THREEDCOORD[] m_TDCoord = new THREEDCOORD[MAP_MAX_CHANNELS];

        public MapFieldBase()
        {
            this.m_nDegree = 0;
            this.m_IsInit = 0;
            this.m_IsFilePolinom = false;
            this.m_Polinom = null;
            this.m_lpNodeTDCoord = null;
            this.m_lpNodeIndex = null;
            this.m_nNodeIndexNmb = 0;
            this.m_lpNodeCoef = null;
        }

        /// <summary>
        ///  Вычисление полинома сплайна
        /// </summary>
        public virtual void CalcPolinom()
        {
        }

        /// <summary>
        /// Вычисление коэффициентов для узлов карты
        /// </summary>
        public virtual void NodeCoeff()
        {
        }

        /// <summary>
        ///  Инициализация расчета карты
        /// </summary>
        /// <param name="nDegree">Степень проекции</param>
        /// <param name="nSize">Размер карты</param>
        /// <param name="ShrinkFactor">Степень проекции</param>
        /// <param name="nChannelNmb">Количество электродов</param>
        /// <param name="lpCoord">Координаты каждого электрода</param>
        public bool InitParameters(Int32 nDegree, Int32 nSize, double ShrinkFactor, Int32 nChannelNmb,
            ref SPHERECOORD[] lpCoord)
        {
            this.m_IsInit = 0; //  определяется статус инициализации карты (1-инициализирована

            this.m_nDegree = nDegree; //  Степень, в которую возводются координаты всех точек проекции

            this.m_nSize = nSize; //  Размер карты

            this.m_nChannelNmb = nChannelNmb; //  Количество электродов


            // lpCoord must hold at least nChannelNmb entries, and nChannelNmb must not exceed
            // MAP_MAX_CHANNELS.
            for (int Ndx = 0; Ndx < nChannelNmb; Ndx++)
            {
                this.m_SPCoord[Ndx].phi = lpCoord[Ndx].phi;
                this.m_SPCoord[Ndx].theta = lpCoord[Ndx].theta;
            }
            // calc spline polinom
            CalcPolinom();

            // conversion from spherical coordinate to rectangular coordinates XYZ
            for (Int32 i = 0; i < nChannelNmb; i++)
            {
                this.SphereToThreeD(ref this.m_TDCoord[i], ref this.m_SPCoord[i], ShrinkFactor); //  Перевод угловых координат (Phi и Theta) в оси m_TDCoord
            }

            //  Выделяет память под координаты узлов карты
            m_lpNodeTDCoord = new THREEDCOORD[m_nSize*m_nSize];
            for (int Ndx = 0; Ndx < m_nSize * m_nSize; Ndx++)
            {
                m_lpNodeTDCoord[Ndx].x = 0.0;
                m_lpNodeTDCoord[Ndx].y = 0.0;
                m_lpNodeTDCoord[Ndx].z = 0.0;
            }
            NodeProjection(ref this.m_lpNodeTDCoord, m_nSize);
            double dsum1 = 0.0, dsum2 = 0.0, dsum3 = 0.0;
            // Sums every 100th node; the totals are not used further.
            for (int Ndx = 0; Ndx < m_nSize * m_nSize; Ndx += 100)
            {
                dsum1 += m_lpNodeTDCoord[Ndx].x;
                dsum2 += m_lpNodeTDCoord[Ndx].y;
                dsum3 += m_lpNodeTDCoord[Ndx].z;
            }
            this.m_lpNodeIndex = new Int32[m_nSize * m_nSize];

            this.m_nNodeIndexNmb = NodeIndex(ref this.m_lpNodeIndex, ref this.m_lpNodeTDCoord, m_nSize);
            this.m_lpNodeCoef = new double[m_nNodeIndexNmb * m_nChannelNmb];
            // Loops over all m_nNodeIndexNmb*m_nChannelNmb entries of the array.
            for (int Ndx = 0; Ndx < m_nNodeIndexNmb * m_nChannelNmb; Ndx++)
            {
                this.m_lpNodeCoef[Ndx] = 0.0;
            }

            // calc spline coeff per node
            NodeCoeff();
            this.m_IsInit = 1;
            return true;
        }

        /// <summary>
        /// Отбор индексов видимых узлов карты
        /// </summary>
        /// <param name="lpNodeIndex">Массив индексов узлов</param>
        /// <param name="lpNodeTDCoord">Массив с координатами узлов</param>
        /// <param name="nSize">Размер карты</param>
        /// <returns>Возвращает длину массива</returns>
        public Int32 NodeIndex(ref Int32[] lpNodeIndex, ref THREEDCOORD[] lpNodeTDCoord, Int32 nSize)
        {
            Int32 Ndx, nix, lsize;
            Int32 Ndx_1 = 0;
            lsize = nSize * nSize;

            nix = 0;
            for (Ndx = 0; Ndx < lsize; Ndx++)
            {
                // A node counts as visible when z >= -0.1, which takes in a thin band just beyond
                // the hemisphere.
                if (lpNodeTDCoord[Ndx_1++].z >= -0.1)
                {
                    lpNodeIndex[nix++] = Ndx;
                }
            }
            return nix;
        }

        /// <summary> 
        ///  Расчет коорунат проекций
        /// </summary>
        /// <param name="lpNodeTDCoord">Массив с координатами узлов</param>
        /// <param name="nSize">Размер карты</param>
        public void NodeProjection(ref THREEDCOORD[] lpNodeTDCoord, Int32 nSize)
        {
            Int32 i, j;
            Int32 MaxNdx1, MaxNdx2;
            double Dx, Dy;

            // Example for nSize = 71: MaxNdx1 = 36, and MaxNdx2 = 71*35+36 = 2521, then minus one
            // gives 2520, the centre cell.
            MaxNdx1 = (nSize - 1) / 2 + 1; //  71/2 + 1 = 36; 
            MaxNdx2 = nSize * (MaxNdx1 - 1) + MaxNdx1; //  71*35+36=2521, середина матрицы 71*71
            if ((nSize & 1) > 0)
            {
                MaxNdx2--;
            }

            // The integer division nSize/2 makes the half-width span pi/2; for 71 the step is
            // pi/70.
            Dx = Math.PI / (2.0 * (nSize / 2)); //  Шаг сетки: от центра до края карты укладывается π/2
            Dy = Dx / 2.0; //  сдвиг для четных по размеру матриц

            //  Рассчитывается одна четверть карты, остальные получаются отражением
            double y_curr;
            double x;
            if ((nSize & 1) > 0)
            {
                y_curr = 0.0;
            }
            else
            {
                y_curr = Dy;
            }
            int ndx2 = MaxNdx2;
            //  В правую верхнюю четверть матрицы записываются рассчитанные данные
            for (i = 0; i < MaxNdx1; i++)
            {
                x = 0.0;
                if ((nSize & 1) > 0)
                {
                    x = 0.0;
                }
                else //  Важно!!! Начало отсчета на четной сетке отличается на dy
                {
                    x = Dy;
                }
                int ndx = ndx2;

                for (j = 0; j < MaxNdx1; j++)
                {
                    // Перевод двумерных координат точки в координаты х, у и z
                    PlaneToThreeD(ref lpNodeTDCoord[ndx], x, y_curr);

                    x += Dx;
                    ndx = ndx + 1;
                }
                y_curr += Dx;
                ndx2 -= nSize;
            }
            int n = 0;
            // Отражение правой половины карты на левую
            for (i = 0; i < MaxNdx1; i++)
            {
                int nn1 = n; //  n = 0
                int nn2 = n + nSize - 1; //  n + 70
                for (j = 0; j < MaxNdx1; j++)
                {
                    lpNodeTDCoord[nn1].x = -lpNodeTDCoord[nn2].x;
                    lpNodeTDCoord[nn1].y = lpNodeTDCoord[nn2].y;
                    lpNodeTDCoord[nn1].z = lpNodeTDCoord[nn2].z;
                    ++nn1;
                    --nn2;
                }
                n = n + nSize;
            }
            n = 0;
            int m = nSize * (nSize - 1);
            // Отражение верхней половины карты на нижнюю
            for (i = 0; i < MaxNdx1; i++)
            {
                int nn1 = m;
                int nn2 = n;
                for (j = 0; j < nSize; j++)
                {
                    lpNodeTDCoord[nn1].x = lpNodeTDCoord[nn2].x;
                    lpNodeTDCoord[nn1].y = -lpNodeTDCoord[nn2].y;
                    lpNodeTDCoord[nn1].z = lpNodeTDCoord[nn2].z;
                    nn1++;
                    nn2++;
                }
                n = n + nSize;
                m = m - nSize;
            }
        }

        /// <summary>
        ///  Перевод углов координат электродов в сферическую трехмерную систему интерполяции
        /// </summary>
        /// <param name="TDCoord">Возвращает координаты в сферической трехмерной системе</param>
        /// <param name="Coord">Угловые координаты электрода</param>
        /// <param name="shrinkfactor">Выпуклость</param>
        private void SphereToThreeD(ref THREEDCOORD TDCoord, ref SPHERECOORD Coord, double shrinkfactor)
        { //  Перевод угловых координат в трехмерные
            double phi = Coord.phi;
            double theta = Coord.theta;
            double r_theta = (Math.PI * theta) / 180.0;
            double Sin_theta, Cos_theta, Sin_phi, Cos_phi;
            double rr_phi = (Math.PI * phi) / 180.0;

            Sin_theta = Math.Sin(r_theta);
            Cos_theta = Math.Cos(r_theta);
            Sin_phi = Math.Sin(rr_phi);
            Cos_phi = Math.Cos(rr_phi);     // x = -k.Sin(t).Cos(p), y = k.Cos(t), z = k.Sin(t).Sin(p);
            double k = shrinkfactor;
            // Example: theta = 90 and phi = 90 give (0, 0, k), the top of the sphere.
            TDCoord.x = k * (-Sin_theta) * Cos_phi;
            TDCoord.z = k * Sin_theta * Sin_phi;
            TDCoord.y = k * Cos_theta;
        }

        /// <summary>
        ///  Перевод углов в обычную декартову систему координат
        /// </summary>
        /// <param name="TDCoord">Координаты узла</param>
        /// <param name="x">Угол по x</param>
        /// <param name="y">Угол по y</param>
        private void PlaneToThreeD(ref THREEDCOORD TDCoord, double x, double y)
        {
            double r;
            double k;
            // Azimuthal equidistant projection: a plane distance r becomes the arc angle r, and
            // sin(r)/r scales the point onto the unit sphere.
            r = Math.Sqrt(x * x + y * y);
            if (r == 0)
            {
                k = 0;
            }
            else
            {
                k = Math.Sin(r) / r;
            }
            var tg_x = k * x;
            var tg_y = k * y;
            TDCoord.x = tg_x;
            TDCoord.y = tg_y;
            var zz = 1.0 - (tg_x * tg_x + tg_y * tg_y);
            if (zz < 0)
            {
                zz = 0.0;
            }
            TDCoord.z = Math.Sqrt(zz);
            // Points more than pi/2 from the centre lie on the far hemisphere, so z is made
            // negative.
            if (r > (Math.PI / 2.0))
            {
                TDCoord.z = -TDCoord.z;
            }
        }
        /// <summary>
        ///  Корелляция между полинами                         
        /// </summary>
        /// <param name="lpTDCoord1">Координаты первой точки</param>
        /// <param name="lpTDCoord2">Координаты второй точки</param>
        /// <param name="lpPolinom">Массив значений полинома</param>
        /// <returns>Интерполированное значение полинома</returns>
        public double PolinomCoeff(ref THREEDCOORD lpTDCoord1, ref THREEDCOORD lpTDCoord2, ref double[] lpPolinom)
        {
            int Ndx1, Ndx2;
            double Val1 = lpTDCoord1.x - lpTDCoord2.x;
            double Val2 = lpTDCoord1.y - lpTDCoord2.y;
            double Val3 = lpTDCoord1.z - lpTDCoord2.z;
            // On the unit sphere the z difference never exceeds 2, so this applies only when the
            // shrink factor stretches points.
            if (Val3 < -2.0 || Val3 > 2.0)
            {
                return 0.0;
            }
            // The squared chord d^2 = 2 - 2cos, so 2000 - 500*d^2 = 1000*(1+cos), which maps cos
            // from -1 to 1 onto table indices 0 to 2000. Example: d^2 = 2 gives 1000, i.e. cos =
            // 0.
            double Val = 2000.0 - (Val1 * Val1 + Val2 * Val2 + Val3 * Val3) * 500.0;
            if (Val < 0.0)
            {
                Val = 0.0;
            }
            Val1 = Math.Floor(Val);
            Val2 = Math.Ceiling(Val);
            Ndx1 = (Int32)Val1;
            Ndx2 = (Int32)Val2;

            // Interpolates linearly between adjacent table entries; when Val is a whole number,
            // Ndx1 equals Ndx2.
            Val = lpPolinom[Ndx1] + (lpPolinom[Ndx2] - lpPolinom[Ndx1]) * (Val - Val1);
            return Val;
        }

        /// <summary>
        ///  Инвертирование входной матрицы, размер nDim  nDim
        /// </summary>
        /// <param name="lpdMatrix">Передаваемая матрица</param>
        /// <param name="nDim">Размерность</param>
        /// <returns></returns>
        public bool InverseMatrix(ref double[] lpdMatrix, Int32 nDim) // invert input matrix, size nDim x nDim
        {
            double a, r;
            Int32 i, j, k, Dim1, Ndx1, Ndx2, lpNdx1, lpNdx2;
            double[] lpdRow = new double[nDim];
            Dim1 = nDim - 1;
            for (i = 0; i < nDim; i++)
            {
                if (lpdMatrix[0] == 0.0)
                {
                    return false;
                }
                r = 1.0 / lpdMatrix[0];
                for (j = 1; j < nDim; j++)
                {
                    lpdRow[j - 1] = lpdMatrix[j];
                }
                Ndx1 = Dim1;
                lpNdx1 = 0;
                lpNdx2 = nDim + 1;
                for (j = 0; j < Dim1; j++)
                {
                    lpdMatrix[Ndx1] = a = -lpdRow[j] * r;
                    for (k = 0; k < Dim1; k++)
                    {
                        lpdMatrix[lpNdx1 + k] = lpdMatrix[lpNdx2 + k] + a * lpdRow[k];
                    }
                    lpNdx1 += nDim;
                    lpNdx2 += nDim;
                    Ndx1 += nDim;
                }
                lpdMatrix[nDim * nDim - 1] = -r;
            }
            Ndx1 = 0;
            for (i = 0; i < nDim; i++)
            {
                Ndx2 = Ndx1 + i;
                for (j = i; j < nDim; j++)
                {
                    lpdMatrix[Ndx2] = -lpdMatrix[Ndx2]; //  смена знака верхнего треугольника
                    Ndx2++;
                }
                Ndx1 += nDim;
            }
            Ndx1 = nDim;
            for (i = 1; i < nDim; i++)
            {
                Ndx2 = i;
                for (j = 0; j < i; j++)
                {
                    lpdMatrix[Ndx1 + j] = lpdMatrix[Ndx2]; //  симметричное заполнение нижнего треугольника
                    Ndx2 += nDim;
                }
                Ndx1 += nDim;
            }
            return true;
        }

        /// <summary>
        /// Построение G-матрицы
        /// </summary>
        /// <param name="lpdGMatrix">Переданная матрица</param>
        /// <param name="lpTDCoord">Координаты электродов</param>
        /// <param name="nChannelNmb">Количество электродов</param>
        /// <param name="lpPolinom">Массив значений полинома</param>
        public void MakeGMatrix(
            ref double[] lpdGMatrix, //  размер nChannelNmb * nChannelNmb
            ref THREEDCOORD[] lpTDCoord,
            Int32 nChannelNmb,
            ref double[] lpPolinom) //  double[POLINOM_LENGTH]
        {
            int Ndx, Ndx_i, Ndx1, Ndx2;
            double dCoeff;
            Ndx1 = 0;
            for (Ndx = 0; Ndx < nChannelNmb; Ndx++)
            {
                Ndx2 = Ndx1;
                // Computes only the upper triangle and mirrors each value, since the kernel is
                // symmetric in its two points.
                for (Ndx_i = Ndx; Ndx_i < nChannelNmb; Ndx_i++)
                {
                    dCoeff = PolinomCoeff(ref lpTDCoord[Ndx], ref lpTDCoord[Ndx_i], ref lpPolinom);
                    lpdGMatrix[Ndx1 + Ndx_i] = dCoeff;
                    lpdGMatrix[Ndx2 + Ndx] = dCoeff;
                    Ndx2 = Ndx2 + nChannelNmb;
                }
                Ndx1 = Ndx1 + nChannelNmb;
            }
        }

        /// <summary>
        ///  Расчет сумм по столбцам матрицы
        /// </summary>
        /// <param name="lpdGColumn">Суммы по столбцам</param>
        /// <param name="lpdGMatrix">Переданная матрица</param>
        /// <param name="nDim">Размерность матрицы</param>
        /// <returns>Возвращает сумму итоговых значений</returns>
        public double GMatrixColumnSum(ref double[] lpdGColumn, ref double[] lpdGMatrix, Int32 nDim)
        {
            Int32 Ndx, Ndx_i, Ndx1;
            double dSum;
            double dTotalSum = 0.0;
            for (Ndx = 0; Ndx < nDim; Ndx++)
            {
                Ndx1 = Ndx;
                dSum = 0.0;
                for (Ndx_i = 0; Ndx_i < nDim; Ndx_i++)
                {
                    dSum += lpdGMatrix[Ndx1];
                    Ndx1 += nDim;
                }
                lpdGColumn[Ndx] = dSum;
                dTotalSum += dSum;
            }
            return dTotalSum;
        }

        /// <summary>
        /// Расчет коэффициентов сплайна по значениям электродов
        /// </summary>
        /// <param name="lpdGMatrix">Переданная матрица</param>
        /// <param name="lpdGColumn">Суммы по столбцам</param>
        /// <param name="lpdValues">Исходные данные с каждого электрода</param>
        /// <param name="lpdCoeff">Коэффициенты наложения на карте для каждой точки</param>
        /// <param name="nChannelNmb">Количество электродов</param>
        /// <param name="dTotalSum">Итоговые значения последовательности</param>
        /// <returns>Свободный член сплайна</returns>
        public double GMatrixCoeff(ref double[] lpdGMatrix, ref double[] lpdGColumn, ref double[] lpdValues, ref double[] lpdCoeff,
            Int32 nChannelNmb, double dTotalSum)
        {
            int Ndx, Ndx_i, Ndx1,
                 Ndx2;//  Ndx2 нужен для смещения в массиве
            double dSum, dRowSum;
            double[] lpdT = new double[MAP_MAX_CHANNELS];

            dSum = 0.0;
            for (Ndx = 0; Ndx < nChannelNmb; Ndx++)
            {
                // C0 = (sum of column sums of G^-1 times values) / (total sum of G^-1), the
                // constant term of the spline; dTotalSum must be nonzero.
                dSum += lpdGColumn[Ndx] * lpdValues[Ndx];
            }
            dSum /= dTotalSum;
            for (Ndx = 0; Ndx < nChannelNmb; Ndx++)
            {
                lpdT[Ndx] = lpdValues[Ndx] - dSum;
            }

            Ndx2 = 0;

            // Coefficients = G^-1 applied to the values minus C0.
            for (Ndx = 0; Ndx < nChannelNmb; Ndx++)
            {
                Ndx1 = Ndx2;
                dRowSum = 0.0;
                for (Ndx_i = 0; Ndx_i < nChannelNmb; Ndx_i++)
                {
                    dRowSum += lpdGMatrix[Ndx1] * lpdT[Ndx_i];
                    Ndx1++;
                }
                lpdCoeff[Ndx] = dRowSum;
                Ndx2 += nChannelNmb;
            }
            return dSum;
        }

        #region Structs
        // structure for containig spherical coordinates of
        // electrodes on a cap
        public struct SPHERECOORD
        {
            public double theta;
            public double phi;

            public SPHERECOORD(double theta, double phi)
            {
                this.theta = theta;
                this.phi = phi;
            }

            public override string ToString()
            {
                var result = new StringBuilder();
                result.Append(theta.ToString());
                result.Append(" - ");
                result.Append(phi.ToString());
                return result.ToString();
            }
        }

        public struct THREEDCOORD
        {
            public double x;
            public double y;
            public double z;
        }
        #endregion
    }
}
