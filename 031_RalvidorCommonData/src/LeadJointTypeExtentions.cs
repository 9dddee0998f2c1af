namespace Ralvidor.CommonData
{
    public static class LeadJointTypeExtentions
    {
        /// <summary>A lead is valid when no error bit is set.</summary>
        public static bool IsValid(this LeadJointType JointType)
        {
            return (JointType & LeadJointType.ErrorMask) == 0;
        }
    }
}
