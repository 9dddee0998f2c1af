namespace Ralvidor.CommonData
{
    public static partial class GraphicUtility
    {
        /// <summary>
        /// An image size rounded down to a multiple of Step, never below Step.
        /// </summary>
        public static int quantImageSize(int Size, int Step)
        {
            if (Step <= 0 || Size <= Step)
                return Step > 0 ? Step : Size;
            return Size / Step * Step;
        }
    }
}
