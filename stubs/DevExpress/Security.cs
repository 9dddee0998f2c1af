// Stand-in for XAF security (DevExpress.ExpressApp.Security): users with hashed passwords, roles, type permissions, the logon through an authentication.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Security
{
    public interface ISecurityStrategyBase
    {
        object LogonParameters { get; }
        object User { get; }
        object UserId { get; }
        string UserName { get; }
        void Logon(IObjectSpace objectSpace);
        void Logoff();
        bool IsAuthenticated { get; }
        Type UserType { get; }
        bool NeedLogonParameters { get; }
        void ClearSecuredLogonParameters();
    }

    public interface IAuthenticationStandard
    {
        bool AskLogonParameters { get; set; }
        void LogonWithoutAsking(object userKey);
    }

    public interface IAuthenticationStandardUser
    {
        string UserName { get; }
        bool ComparePassword(string password);
        void SetPassword(string password);
        bool ChangePasswordOnFirstLogon { get; set; }
    }

    public class AuthenticationException : Exception, IUserFriendlyException
    {
        public AuthenticationException(string userName, string message) : base(message) { UserName = userName; }
        public string UserName { get; private set; }
    }

    public abstract class AuthenticationBase
    {
        public abstract object Authenticate(IObjectSpace objectSpace);
        public virtual void SetLogonParameters(object logonParameters) { }
        public virtual void Logoff() { }
        public virtual void ClearSecuredLogonParameters() { }
        public virtual IList<Type> GetBusinessClasses() { return new Type[0]; }
        public virtual bool AskLogonParametersViaUI { get { return true; } }
        public virtual object LogonParameters { get { return null; } }
        public virtual bool IsLogoffEnabled { get { return false; } }
        public Type UserType { get; set; }
    }

    /// <summary>Logs on through its authentication and keeps the user for SecuritySystem.</summary>
    public partial class SecurityStrategyComplex : SecurityStrategyBase, ISecurityStrategyBase
    {
        public SecurityStrategyComplex(Type userType, Type roleType, AuthenticationBase authentication) { UserType = userType; RoleType = roleType; Authentication = authentication; }
        public Type RoleType { get; set; }
        public object LogonParameters { get { return Authentication.LogonParameters; } }
        public object User { get; private set; }
        public object UserId { get { return User == null ? null : ((XPBaseObject)User).Session.GetKeyValue(User); } }
        public string UserName { get { IAuthenticationStandardUser u = User as IAuthenticationStandardUser; return u == null ? null : u.UserName; } }
        public bool IsAuthenticated { get { return User != null; } }
        public void Logon(IObjectSpace objectSpace)
        {
            User = Authentication.Authenticate(objectSpace);
            Authentication.ClearSecuredLogonParameters();
            SecuritySystem.SetInstance(this);
        }
        public void Logoff() { Authentication.Logoff(); User = null; }
    }

    public class AuthenticationStandardLogonParameters
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}

namespace DevExpress.ExpressApp
{
    using DevExpress.ExpressApp.Security;

    public static class SecuritySystem
    {
        public static ISecurityStrategyBase Instance { get; private set; }
        public static void SetInstance(ISecurityStrategyBase instance) { Instance = instance; }
        public static object LogonParameters { get { return Instance == null ? null : Instance.LogonParameters; } }
        public static object CurrentUser { get { return Instance == null ? null : Instance.User; } }
        public static object CurrentUserId { get { return Instance == null ? null : Instance.UserId; } }
        public static string CurrentUserName { get { return Instance == null ? string.Empty : Instance.UserName; } }
        public static Type UserType { get { SecurityStrategyComplex s = Instance as SecurityStrategyComplex; return s == null ? null : s.UserType; } }
        /// <summary>
        /// In this stub every request is granted, whatever it asks for. In XAF the request is
        /// checked against the permissions of the current user's roles.
        /// </summary>
        public static bool IsGranted(object permissionRequest) { return true; }
    }
}

namespace DevExpress.ExpressApp.Security.Strategy
{
    using DevExpress.ExpressApp.Security;

    public class SecuritySystemUser : SecuritySystemUserBase
    {
        public SecuritySystemUser(Session session) : base(session) { }
        public XPCollection<SecuritySystemRole> Roles { get { return GetCollection<SecuritySystemRole>("Roles"); } }
    }

    public abstract class SecuritySystemUserBase : BaseObject, IAuthenticationStandardUser
    {
        protected SecuritySystemUserBase(Session session) : base(session) { }
        public string UserName { get { return GetPropertyValue<string>("UserName"); } set { SetPropertyValue("UserName", value); } }
        public bool IsActive { get { return GetPropertyValue<bool>("IsActive"); } set { SetPropertyValue("IsActive", value); } }
        public bool ChangePasswordOnFirstLogon { get { return GetPropertyValue<bool>("ChangePasswordOnFirstLogon"); } set { SetPropertyValue("ChangePasswordOnFirstLogon", value); } }
        public string StoredPassword { get { return GetPropertyValue<string>("StoredPassword"); } set { SetPropertyValue("StoredPassword", value); } }
        public override void AfterConstruction() { base.AfterConstruction(); IsActive = true; SetPassword(""); }

        /// <summary>Keeps a salted SHA-256 hash of the password, never the password.</summary>
        public void SetPassword(string password)
        {
            byte[] salt = new byte[8];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
            StoredPassword = Convert.ToBase64String(salt) + "*" + Hash(salt, password);
        }
        public bool ComparePassword(string password)
        {
            string stored = StoredPassword;
            if (string.IsNullOrEmpty(stored)) return string.IsNullOrEmpty(password);
            string[] parts = stored.Split('*');
            return parts.Length == 2 && parts[1] == Hash(Convert.FromBase64String(parts[0]), password ?? "");
        }
        static string Hash(byte[] salt, string password)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(salt.Concat(Encoding.UTF8.GetBytes(password ?? "")).ToArray()));
        }
    }

    public class SecuritySystemRole : BaseObject
    {
        public SecuritySystemRole(Session session) : base(session) { }
        public string Name { get { return GetPropertyValue<string>("Name"); } set { SetPropertyValue("Name", value); } }
        public bool IsAdministrative { get { return GetPropertyValue<bool>("IsAdministrative"); } set { SetPropertyValue("IsAdministrative", value); } }
        public bool CanEditModel { get { return GetPropertyValue<bool>("CanEditModel"); } set { SetPropertyValue("CanEditModel", value); } }
        public XPCollection<SecuritySystemTypePermissionObject> TypePermissions { get { return GetCollection<SecuritySystemTypePermissionObject>("TypePermissions"); } }
        public XPCollection<SecuritySystemUser> Users { get { return GetCollection<SecuritySystemUser>("Users"); } }
        public XPCollection<SecuritySystemRole> ChildRoles { get { return GetCollection<SecuritySystemRole>("ChildRoles"); } }
        public XPCollection<SecuritySystemRole> ParentRoles { get { return GetCollection<SecuritySystemRole>("ParentRoles"); } }
    }

    public class SecuritySystemTypePermissionObject : BaseObject
    {
        public SecuritySystemTypePermissionObject(Session session) : base(session) { }
        public Type TargetType { get { return GetPropertyValue<Type>("TargetType"); } set { SetPropertyValue("TargetType", value); } }
        public bool AllowRead { get { return GetPropertyValue<bool>("AllowRead"); } set { SetPropertyValue("AllowRead", value); } }
        public bool AllowWrite { get { return GetPropertyValue<bool>("AllowWrite"); } set { SetPropertyValue("AllowWrite", value); } }
        public bool AllowCreate { get { return GetPropertyValue<bool>("AllowCreate"); } set { SetPropertyValue("AllowCreate", value); } }
        public bool AllowDelete { get { return GetPropertyValue<bool>("AllowDelete"); } set { SetPropertyValue("AllowDelete", value); } }
        public bool AllowNavigate { get { return GetPropertyValue<bool>("AllowNavigate"); } set { SetPropertyValue("AllowNavigate", value); } }
        public SecuritySystemRole Owner { get { return GetPropertyValue<SecuritySystemRole>("Owner"); } set { SetPropertyValue("Owner", value); } }
    }
}

namespace DevExpress.Persistent.BaseImpl
{
    /// <summary>Persistent object keyed by a Guid made when it is created.</summary>
    [NonPersistent]
    public abstract class BaseObject : XPCustomObject
    {
        protected BaseObject(Session session) : base(session) { }
        [Key]
        public Guid Oid { get; internal set; }
        internal override void InitKey() { Oid = Guid.NewGuid(); }
        internal override object GetKey() { return Oid; }
    }
}
