namespace Ralvidor.CommonData
{
    public static class ExpressionCoreErrorCodeExtentions
    {
        /// <summary>Every code but no error and not executed stops the calculation.</summary>
        public static bool IsFatal(this ExpressionCoreErrorCode Code)
        {
            return Code != ExpressionCoreErrorCode.None && Code != ExpressionCoreErrorCode.NO_ERROR &&
                Code != ExpressionCoreErrorCode.NotExecuted;
        }
    }
}
