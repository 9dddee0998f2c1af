using System;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Null-propagating steps for chains of lookups: With goes on to a member of a value that is
    /// there and gives null for one that is not; Do acts on a value that is there.
    /// </summary>
    public static class MaybeExtensions
    {
        public static TResult With<TInput, TResult>(this TInput o, Func<TInput, TResult> evaluator)
            where TInput : class
            where TResult : class
        {
            return o == null ? null : evaluator(o);
        }

        public static TInput Do<TInput>(this TInput o, Action<TInput> action)
            where TInput : class
        {
            if (o != null)
                action(o);
            return o;
        }
    }
}
