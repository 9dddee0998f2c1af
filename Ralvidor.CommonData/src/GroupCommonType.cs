/*
 * Declares eight group kinds as fixed numbers, 0 through 7, one name for each.
 */
namespace Ralvidor.CommonData
{
    /// <summary>Kinds of group IDs (see Composite.GroupCommon).</summary>
    public enum GroupCommonType
    {
        /// <summary>
        /// Being 0, None is what an unset field of this type holds.
        /// </summary>
        None = 0,
        Individual = 1,
        Individual_Monopolar = 2,
        Individual_Bipolar = 3,
        Individual_Special = 4,
        CommonInverted = 5,
        UserDefined = 6,
        Internal = 7,
    }
}
