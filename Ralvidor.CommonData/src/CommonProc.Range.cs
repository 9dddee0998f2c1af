namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        /// <summary>
        /// Lowers Min to Value when Value is smaller.
        /// </summary>
        public static void CheckMin(double Value, ref double Min)
        {
            if (Value < Min)
                Min = Value;
        }

        /// <summary>
        /// Raises Max to Value when Value is larger.
        /// </summary>
        public static void CheckMax(double Value, ref double Max)
        {
            if (Value > Max)
                Max = Value;
        }
    }
}
