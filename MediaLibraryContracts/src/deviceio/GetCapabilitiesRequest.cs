/*
 * Adds a constructor that builds the request with its category array already set.
 */
namespace MediaLibraryContracts.deviceio {
    
    public partial class GetCapabilitiesRequest {
        
        public GetCapabilitiesRequest(CapabilityCategory[] Category) {
            // The caller's array reference is kept as given, and null is not rejected.
            this.Category = Category;
        }
    }
}
