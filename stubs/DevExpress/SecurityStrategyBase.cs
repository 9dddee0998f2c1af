// Stand-in for XAF's SecurityStrategyBase: the authentication a security strategy logs on through, and whether it asks for logon parameters.
using System;

namespace DevExpress.ExpressApp.Security
{
    public abstract class SecurityStrategyBase
    {
        public AuthenticationBase Authentication { get; set; }
        public Type UserType { get; set; }
        public bool NeedLogonParameters { get { return Authentication != null && Authentication.AskLogonParametersViaUI; } }
        public void ClearSecuredLogonParameters() { if (Authentication != null) Authentication.ClearSecuredLogonParameters(); }
    }

    public partial class SecurityStrategyComplex
    {
        public SecurityStrategyComplex() { }
    }

    public sealed class SecurityModule : ModuleBase { }
}
