/*
 * Checks and changes Windows access rights on folders, and tests the current user's role.
 * HasFolderWritePermission filters a folder's access rules through GetCurrentUserAccessRule, which
 * yields only the rules whose identity the current user holds. AddFolderWritePermission grants the
 * user a Write rule, and VerifyIsAdmin checks membership in the Administrators role.
 */
using System.Collections.Generic;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Ralvidor.Converters.Export.Services
{
    class AppRightService
    {
        public static bool HasFolderWritePermission(string destDir)
        {
            if (string.IsNullOrEmpty(destDir) || !System.IO.Directory.Exists(destDir)) return false;
            try
            {
                bool allowWrite = false;
                // Rules are enumerated lazily, so the folder's access list is read inside this
                // try, and an UnauthorizedAccessException from that read returns false.
                foreach (var rule in GetCurrentUserAccessRule(destDir))
                {
                    // Only rules that include WriteData count. Any such Deny returns false at
                    // once, so a deny wins over allows seen before or after it.
                    if (rule.FileSystemRights.HasFlag(System.Security.AccessControl.FileSystemRights.WriteData))
                    {
                        if (rule.AccessControlType == System.Security.AccessControl.AccessControlType.Allow)
                            allowWrite = true;
                        else
                        if (rule.AccessControlType == System.Security.AccessControl.AccessControlType.Deny)
                            return false;
                    }
                }
                return allowWrite;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        public static IEnumerable<FileSystemAccessRule> GetCurrentUserAccessRule(string destDir)
        {
            if (!string.IsNullOrEmpty(destDir))
            {
                if (!System.IO.Directory.Exists(destDir)) yield break;
                using (WindowsIdentity iden = WindowsIdentity.GetCurrent())
                {
                WindowsPrincipal principal = new WindowsPrincipal(iden);
                // Reads both explicit and inherited rules with identities given as security
                // identifiers, so the as cast below yields a SecurityIdentifier.
                AuthorizationRuleCollection rules = System.IO.Directory.GetAccessControl(destDir).GetAccessRules(true, true, typeof(SecurityIdentifier));
                foreach (FileSystemAccessRule rule in rules)
                {
                    // IsInRole on a SID matches the user's own account and the groups in the
                    // user's token.
                    if (principal.IsInRole(rule.IdentityReference as SecurityIdentifier))
                        yield return rule;

                }
                }
            }
        }

        public static bool VerifyIsAdmin()
        {
            using (WindowsIdentity iden = WindowsIdentity.GetCurrent())
            {
                var id = new WindowsPrincipal(iden);
                // This checks the current token, so under UAC a non-elevated process gets false
                // even for an administrator account.
                return id.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
        /// <summary>
        /// Функция добавляет возможность объекту GUI загружать иконки.
        /// </summary>
        /// <param name="_folder">Текущая папка.</param>
        internal static void AddFolderWritePermission(string _folder)
        {
            try
            {
                WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
                System.IO.DirectoryInfo directory = new System.IO.DirectoryInfo(_folder);

                DirectorySecurity directorySecurity = directory.GetAccessControl();
                // The rule granted is Write, inherited by subfolders and files. Every
                // failure is swallowed, so the caller gets no error.
                directorySecurity.AddAccessRule(new FileSystemAccessRule(currentUser.Name, System.Security.AccessControl.FileSystemRights.Write, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, PropagationFlags.None, System.Security.AccessControl.AccessControlType.Allow));
                // The rule takes effect only here; before SetAccessControl, the change exists only
                // in the in-memory DirectorySecurity.
                directory.SetAccessControl(directorySecurity);

            }
            catch { }
        }
    }
}
