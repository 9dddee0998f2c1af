/*
 * Declares the module for these domain components, with an empty constructor.
 */
using DevExpress.ExpressApp;

namespace DomainComponents.Common
{
    public sealed class DomainComponentsCommonModule : ModuleBase
    {
        public DomainComponentsCommonModule()
        {
        }
    }
}
