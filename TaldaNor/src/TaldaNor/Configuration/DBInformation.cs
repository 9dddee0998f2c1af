/*
 * Declares three enums: a local-or-network connection type and two sets of age units.
 */
namespace TaldaNor.Configuration {
    public enum ConnectionType {
        Local,
        Network,
    }

    public enum AgeBeforeYear {
        Weeks,
        Months,
    }

    public enum AgeBetweenYearAndThree {
        Months,
        Years,
    }
}
