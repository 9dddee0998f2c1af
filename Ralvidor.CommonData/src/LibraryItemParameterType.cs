/*
 * Chooses between two library item parameters, Name and FileName; Name, being zero, is the
 * default.
 */
namespace Ralvidor.CommonData
{
    public enum LibraryItemParameterType
    {
        Name = 0,
        FileName = 1,
    }
}
