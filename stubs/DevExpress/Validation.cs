// Stand-in for the DevExpress validation (DevExpress.Persistent.Validation, ExpressApp.Validation): the results a rule check gives, and the check of the rule attributes a root view's objects declare when they are saved.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Persistent.Validation
{
    public enum ValidationState { Valid, Invalid, Skipped }

    public interface IRule
    {
        string Id { get; }
    }

    /// <summary>A validation context's name: Save, Delete or one of the application's own.</summary>
    public class ContextIdentifier
    {
        public static readonly ContextIdentifier Save = new ContextIdentifier("Save");
        public static readonly ContextIdentifier Delete = new ContextIdentifier("Delete");
        public ContextIdentifier(string id) { Id = id; }
        public string Id { get; private set; }
        public override string ToString() { return Id; }
        public static implicit operator ContextIdentifier(string id) { return new ContextIdentifier(id); }
    }

    public class RuleValidationResult
    {
        public RuleValidationResult(IRule rule, object target, ValidationState state, string errorMessage) { Rule = rule; Target = target; State = state; ErrorMessage = errorMessage; }
        public IRule Rule { get; private set; }
        public object Target { get; private set; }
        public ValidationState State { get; private set; }
        public string ErrorMessage { get; private set; }
    }

    public class RuleSetValidationResultItem
    {
        public RuleSetValidationResultItem(object target, ContextIdentifier context, IRule rule, RuleValidationResult ruleResult) { Target = target; Context = context; Rule = rule; RuleResult = ruleResult; }
        public object Target { get; private set; }
        public ContextIdentifier Context { get; private set; }
        public IRule Rule { get; private set; }
        public RuleValidationResult RuleResult { get; private set; }
        public ValidationState State { get { return RuleResult.State; } }
        public string ErrorMessage { get { return RuleResult.ErrorMessage; } }
    }

    public class RuleSetValidationResult
    {
        readonly List<RuleSetValidationResultItem> results = new List<RuleSetValidationResultItem>();
        public IList<RuleSetValidationResultItem> Results { get { return results; } }
        public void AddResult(RuleSetValidationResultItem item) { results.Add(item); }
        public ValidationState State { get { return results.Any(r => r.State == ValidationState.Invalid) ? ValidationState.Invalid : ValidationState.Valid; } }
    }
}

namespace DevExpress.ExpressApp.Validation.AllContextsView
{
    /// <summary>One validation result as the list of a check's results shows it.</summary>
    public class DisplayableValidationResultItem
    {
        public DisplayableValidationResultItem(DevExpress.Persistent.Validation.RuleSetValidationResultItem item) { Item = item; }
        public DevExpress.Persistent.Validation.RuleSetValidationResultItem Item { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Validation.AllContextsView
{
    /// <summary>The view's action that checks the object in every validation context (the rule engine is not part of the stand-in: the action runs no check).</summary>
    public class ShowAllContextsController : ViewController
    {
        public ShowAllContextsController() { ShowAllContextsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "ShowAllContexts", "RecordEdit"); }
        public DevExpress.ExpressApp.Actions.SimpleAction ShowAllContextsAction { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Validation
{
    using DevExpress.Persistent.Validation;

    /// <summary>
    /// A root view's object space is saved only when its new and changed objects keep the rules
    /// their classes declare for saving (required fields, criteria); else the save stops with a
    /// ValidationException holding the broken rules' results.
    /// </summary>
    public class PersistenceValidationController : ViewController
    {
        protected override void OnActivated()
        {
            base.OnActivated();
            if (View.IsRoot && ObjectSpace != null) ObjectSpace.Committing += Validate;
        }
        protected override void OnDeactivated()
        {
            if (ObjectSpace != null) ObjectSpace.Committing -= Validate;
            base.OnDeactivated();
        }

        void Validate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RuleSetValidationResult result = new RuleSetValidationResult();
            // Deleted XPO objects are skipped and no rule of the Delete context is ever checked
            // here, unlike XAF's PersistenceValidationController, which also checks the objects
            // being deleted against the Delete context.
            foreach (object target in ObjectSpace.ModifiedObjects)
                if (!(target is DevExpress.Xpo.XPBaseObject && ((DevExpress.Xpo.XPBaseObject)target).IsDeleted))
                    foreach (RuleSetValidationResultItem item in Check(target, ContextIdentifier.Save)) result.AddResult(item);
            if (result.State == ValidationState.Invalid)
                throw new ValidationException("Data Validation Error: " + string.Join(" ", result.Results.Select(r => r.ErrorMessage)), result);
        }

        /// <summary>The broken rules of the object's class (a domain component's interfaces) in the context.</summary>
        public static IEnumerable<RuleSetValidationResultItem> Check(object target, ContextIdentifier context)
        {
            System.Type entity = DevExpress.ExpressApp.DC.DcRuntime.EntityOf(target.GetType());
            System.Type[] types = entity == null ? new[] { target.GetType() } : new[] { entity }.Concat(entity.GetInterfaces()).ToArray();
            foreach (System.Type type in types)
            {
                foreach (RuleCriteriaAttribute rule in System.Attribute.GetCustomAttributes(type, typeof(RuleCriteriaAttribute)).Cast<RuleCriteriaAttribute>().Where(r => InContext(r, context)))
                    if (!DevExpress.Data.Filtering.CriteriaEvaluator.Fit(DevExpress.Data.Filtering.CriteriaOperator.Parse(rule.Criteria), target))
                        yield return Broken(target, context, rule, rule.CustomMessageTemplate ?? "\"" + rule.Criteria + "\" is not met.");
                foreach (System.Reflection.PropertyInfo property in type.GetProperties())
                    foreach (RuleRequiredFieldAttribute rule in System.Attribute.GetCustomAttributes(property, typeof(RuleRequiredFieldAttribute)).Cast<RuleRequiredFieldAttribute>().Where(r => InContext(r, context)))
                    {
                        object value = property.GetValue(target, null);
                        if (value == null || value is string && ((string)value).Trim().Length == 0)
                            yield return Broken(target, context, rule, (rule.CustomMessageTemplate ?? "\"{TargetPropertyName}\" must not be empty.").Replace("{TargetPropertyName}", property.Name));
                    }
            }
        }

        static bool InContext(RuleBaseAttribute rule, ContextIdentifier context)
        {
            return (rule.TargetContextIDs ?? "Save").Split(';').Select(c => c.Trim()).Contains(context.Id);
        }

        static RuleSetValidationResultItem Broken(object target, ContextIdentifier context, RuleBaseAttribute rule, string message)
        {
            Rule broken = new Rule(rule.Id);
            return new RuleSetValidationResultItem(target, context, broken, new RuleValidationResult(broken, target, ValidationState.Invalid, message));
        }

        class Rule : IRule
        {
            public Rule(string id) { Id = id; }
            public string Id { get; private set; }
        }
    }
}
