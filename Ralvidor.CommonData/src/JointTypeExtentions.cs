namespace Ralvidor.CommonData
{
    public static class JointTypeExtentions
    {
        /// <summary>A lead is valid when no error bit is set.</summary>
        public static bool IsValid(this LeadJointType JointType)
        {
            return (JointType & LeadJointType.ErrorMask) == 0;
        }

        /// <summary>An error of the first electrode (bits 16-20).</summary>
        public static bool IsPrimaryProblem(this LeadJointType JointType)
        {
            return (JointType & (LeadJointType.PrimaryInvalid | LeadJointType.PrimaryReferent | LeadJointType.PrimaryAbsent
                | LeadJointType.PrimaryUndefined | LeadJointType.PrimaryNotRegistered)) != 0;
        }

        /// <summary>An error of the second electrode (bits 24-27).</summary>
        public static bool IsSecondaryProblem(this LeadJointType JointType)
        {
            return (JointType & (LeadJointType.SecondaryInvalid | LeadJointType.SecondaryUndefined | LeadJointType.SecondaryAbsent
                | LeadJointType.SecondaryNotRegistered)) != 0;
        }

        /// <summary>An error of the referent (bits 28-30).</summary>
        public static bool IsReferentProblem(this LeadJointType JointType)
        {
            return (JointType & (LeadJointType.ReferentChannelAbsent | LeadJointType.ReferentChannelNotRegistered
                | LeadJointType.ReferentInvalid)) != 0;
        }

        /// <summary>An error of the lead as a whole (bits 8-15, the common referents, no appointment).</summary>
        public static bool IsCommonProblem(this LeadJointType JointType)
        {
            return (JointType & ((LeadJointType)0xFF00L | LeadJointType.MercedesUndefined | LeadJointType.DrllUndefined
                | LeadJointType.NoChannelAppointment)) != 0;
        }
    }
}
