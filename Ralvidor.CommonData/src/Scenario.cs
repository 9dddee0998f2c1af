namespace Ralvidor.CommonData
{
    /// <summary>
    /// How an ERP test runs: by hand, or as a test of a set number of trials.
    /// </summary>
    public enum Scenario
    {
        Manual = 0,
        Test = 1,
    }
}
