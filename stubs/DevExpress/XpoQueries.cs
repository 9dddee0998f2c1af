// Stand-in for the XPO queries the database dialog makes: class infos by type, objects of a class, aggregates over a class.
using System;
using System.Collections;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Data.Filtering
{
    public enum Aggregate { Exists, Count, Max, Min, Avg, Sum, Single }

    /// <summary>An aggregate over a collection property, or over the objects themselves when the property is empty.</summary>
    public class AggregateOperand : CriteriaOperator
    {
        public AggregateOperand(string collectionProperty, Aggregate aggregateType) { CollectionProperty = collectionProperty; AggregateType = aggregateType; }
        public string CollectionProperty { get; private set; }
        public Aggregate AggregateType { get; private set; }
        public override object Evaluate(object obj)
        {
            IEnumerable items = string.IsNullOrEmpty(CollectionProperty) ? (IEnumerable)obj : (IEnumerable)DevExpress.Xpo.ObjectValue.Get(obj, CollectionProperty);
            int count = items.Cast<object>().Count();
            if (AggregateType == Aggregate.Count) return count;
            if (AggregateType == Aggregate.Exists) return count > 0;
            throw new NotSupportedException(AggregateType.ToString());
        }
    }
}

namespace DevExpress.Xpo
{
    public static class SessionQueries
    {
        public static XPClassInfo GetClassInfo<T>(this Session session) { return XPDictionary.Instance.GetClassInfo(typeof(T)); }
        public static ICollection GetObjects(this Session session, XPClassInfo classInfo, CriteriaOperator criteria, object sorting, int topReturnedObjects, bool selectDeleted, bool force)
        {
            return session.GetObjects(classInfo.ClassType, criteria);
        }
        /// <summary>The expression over the objects of T that meet the criteria.</summary>
        public static object Evaluate<T>(this Session session, CriteriaOperator expression, CriteriaOperator criteria)
        {
            return expression.Evaluate(session.GetObjects(typeof(T), criteria));
        }
    }
}

namespace DevExpress.Xpo.DB.Exceptions
{
    public class SchemaCorrectionNeededException : Exception { public SchemaCorrectionNeededException(string message) : base(message) { } }
}

namespace DevExpress.Xpo.Exceptions
{
    /// <summary>An object could not be loaded from the store.</summary>
    public class CannotLoadObjectsException : Exception
    {
        public CannotLoadObjectsException(string message) : base(message) { }
    }
}
