/*
 * Registers the module's domain-component interfaces with the XAF type system during Setup, then
 * registers the sequence generator for the application. SystemModule and ReportsModule are
 * declared as required modules. RegisterEntities is static, so it can be called without a module
 * instance.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using TaldaNor.Module.DC;
using TaldaNor.Module.BusinessObjects;
using DomainComponents.Common;

namespace TaldaNor.Module
{
    public sealed class TaldaNorModule : ModuleBase
    {
        private IContainer components;

        public TaldaNorModule()
        {
            InitializeComponent();
        }

        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            // Registration runs on each Setup call, after the base setup and before the sequence
            // generator is registered.
            RegisterEntities();
            SequenceGeneratorInitializer.Register(application);
        }

        public static void RegisterEntities()
        {
            XafTypesInfo.Instance.RegisterEntity("IExaminationParametersKey", typeof(IExaminationParametersKey));
            XafTypesInfo.Instance.RegisterEntity("IExaminationParameters", typeof(IExaminationParameters));
            XafTypesInfo.Instance.RegisterEntity("IOrganization", typeof(IOrganization));
            XafTypesInfo.Instance.RegisterEntity("IDepartment", typeof(IDepartment));
            XafTypesInfo.Instance.RegisterEntity("IPerson", typeof(IPerson));
            XafTypesInfo.Instance.RegisterEntity("IPatient", typeof(IPatient));
            // IContact and IPersonIdentityCard are registered as shared parts rather than
            // entities, so they get no table of their own; their members become part of the
            // entities that use them.
            XafTypesInfo.Instance.RegisterSharedPart(typeof(IContact));
            XafTypesInfo.Instance.RegisterSharedPart(typeof(IPersonIdentityCard));
            XafTypesInfo.Instance.RegisterEntity("IExamination", typeof(IExamination));
            XafTypesInfo.Instance.RegisterEntity("IExaminationNotes", typeof(IExaminationNotes));
            XafTypesInfo.Instance.RegisterEntity("IGenericAddress", typeof(IGenericAddress));
            XafTypesInfo.Instance.RegisterEntity("IInsurance", typeof(IInsurance));
            XafTypesInfo.Instance.RegisterEntity("ISendByOrganization", typeof(ISendByOrganization));
            XafTypesInfo.Instance.RegisterEntity("IITermsOfPayment", typeof(ITermsOfPayment));
            XafTypesInfo.Instance.RegisterEntity("IIdentifyCardType", typeof(IIdentifyCardType));
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Declares the system and reports modules as dependencies, so XAF loads them along with
        /// this module.
        /// </summary>
        private void InitializeComponent()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.SystemModule.SystemModule));
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Reports.ReportsModule));
        }
    }
}
