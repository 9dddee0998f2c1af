/*
 * Authenticates employees by comparing a password against the selected employee. It can also log
 * in a known user by key, and it checks for automatic logon at startup. StartUp resets the
 * parameters and may fill them in and turn the logon prompt off. LogonWithoutAsking stores a key
 * that the next Authenticate call uses instead of a password check. Logoff replaces the parameters
 * with a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using TaldaNor.Module.BusinessObjects;

namespace TaldaNor.Module.Security {

    public class CustomAuthentication : AuthenticationBase, IAuthenticationStandard {
        private CustomLogonParameters logonParameters;
        /// <summary>
        /// Set only by LogonWithoutAsking and cleared inside Authenticate, so it applies to a
        /// single logon.
        /// </summary>
        private object lastUserKey;
        public CustomAuthentication() {
            logonParameters = new CustomLogonParameters();
        }

        #region IAuthentication Members
        public override void SetLogonParameters(Object logonParameters) {
            // The cast throws for any parameter object that is not a CustomLogonParameters.
            this.logonParameters = (CustomLogonParameters)logonParameters;
        }

        public override void Logoff() {
            base.Logoff();
            logonParameters = new CustomLogonParameters();
        }

        public override void ClearSecuredLogonParameters() {
            // Only the password is wiped; the chosen employee stays in the parameters.
            this.logonParameters.Password = string.Empty;
            base.ClearSecuredLogonParameters();
        }

        public override object Authenticate(IObjectSpace objectSpace) {
            object result;
            // Password path: a missing employee gives a user-friendly error, and a wrong password
            // gives an AuthenticationException naming the user.
            if (lastUserKey == null) {
                Employee user = logonParameters.Employee;
                if (user == null) {
                    throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Exceptions",
                        "CustomAuthenticationExceptionEmployeeNull"));
                }
                if (!user.ComparePassword(logonParameters.Password)) {
                    throw new DevExpress.ExpressApp.Security.AuthenticationException(user.UserName,
                        CaptionHelper.GetLocalizedText("Exceptions",
                            "CustomAuthenticationExceptionPasswordMismatch"));
                }
                // The employee is taken from the logon parameters and re-fetched into the supplied
                // object space before it is returned.
                result = objectSpace.GetObject<Employee>(user);
            }
            else {
                // Key path: no password is checked. The key is looked up and then cleared, so the
                // next logon goes back to the password path. An unknown key yields null, which the
                // check below turns into an error.
                result = objectSpace.GetObjectByKey<Employee>(lastUserKey);
                lastUserKey = null;
            }
            if (result == null) {
                throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Exceptions",
                    "CustomAuthenticationExceptionEmployeeNull"));
            }
            return result;
        }

        public override IList<Type> GetBusinessClasses() {
            return new Type[] { typeof(CustomLogonParameters) };
        }
        #endregion

        #region IAuthenticationStandard Members
        private bool askLogonParameters = true;
        public bool AskLogonParameters {
            get {
                return askLogonParameters;
            }
            set { askLogonParameters = value; }
        }

        /// <summary>
        /// Follows AskLogonParameters, which both LogonWithoutAsking and StartUp can switch off.
        /// </summary>
        public override bool AskLogonParametersViaUI {
            get {
                return AskLogonParameters;
            }
        }

        public override object LogonParameters {
            get {
                return logonParameters;
            }
        }

        public override bool IsLogoffEnabled {
            get {
                return true;
            }
        }

        public void LogonWithoutAsking(object userKey) {
            lastUserKey = userKey;
            askLogonParameters = false;
        }
        #endregion
       
        public void StartUp(IObjectSpace os)
        {
            logonParameters.Reset();
            AskLogonParameters = true;
            IList<Employee> employees = os.GetObjects<Employee>(CriteriaOperator.Parse("[IsActive]"));
            if (employees != null)
            {
                Employee activeEmployee = null;
                // With exactly two active employees, the one holding an ExtendedSecurityRole whose
                // BuiltInIdentifier is "Doctor" is picked. With one, that employee is picked. With
                // zero or three or more, nobody is picked and the prompt stays on.
                if (employees.Count == 2)
                    activeEmployee = employees.FirstOrDefault(e => e.Roles.OfType<ExtendedSecurityRole>().Any(r => r.BuiltInIdentifier == "Doctor"));
                else if (employees.Count == 1)
                    activeEmployee = employees[0];
                
                if (activeEmployee != null)
                {
                    //проверяем возможность автоматического входной системы без дополнительного запроса логина и пароля
                    string defaultPassword = String.Empty;
                    if (activeEmployee.ComparePassword(defaultPassword))
                    {//если пароль пустой, то разрешаем автоматический вход без запроса параметров

                        // Turning this off makes AskLogonParametersViaUI false, so Authenticate
                        // runs on the employee and password stored here without showing the logon
                        // window.
                        AskLogonParameters = false;
                        logonParameters.Employee = activeEmployee;
                        logonParameters.Password = defaultPassword;
                    }
                }
            }

        }

    }
}
