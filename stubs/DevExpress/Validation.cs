// Stand-in for the DevExpress validation results (DevExpress.Persistent.Validation, ExpressApp.Validation.AllContextsView): the results a rule check gives, kept as given.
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
