namespace Ralvidor.CommonData
{
    /// <summary>
    /// Result codes raised through <c>CommonProc.RaiseEncodedException</c>.
    /// </summary>
    public static class CommonResult
    {
        public const uint RESULT_CODE_GENERAL_ERROR = 0x80004005;
    }
}
