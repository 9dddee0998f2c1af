/*
 * Names whether imported files go to a new patient, an existing patient, or neither.
 */
namespace TaldaNor.Module.Win.Controllers.Import
{
    public enum FileAddingMode
    {
        ToNewPatient,
        ToExistPatient,
        None
    }
}
