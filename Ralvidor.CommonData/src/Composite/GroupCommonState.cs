/*
 * Names the ElectrodeGroup.State values: 0 marks a group not in use, 1 one in use.
 */
namespace Ralvidor.CommonData.Composite
{
    /// <summary>Values of ElectrodeGroup.State.</summary>
    public static class GroupCommonState
    {
        public const int NonExistent = 0;
        public const int Existent = 1;
    }
}
