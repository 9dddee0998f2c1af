using System;
using System.Windows.Forms;

namespace TaldaNor.Common.Extensions
{
    /// <summary>
    /// Extensions that marshal a delegate onto the thread that owns a control's handle, so UI
    /// members are touched only on that thread.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Позволяет выполнять синхронный вызов метода для контрола из любого потока, в том числе и для не UI потока.
        /// </summary>
        /// <remarks>
        /// Отличия работы метода от метода расширения <see cref="AsyncInvoke"/>:
        /// - Если работает в не UI потоке, то метод ждет выполнения делегата
        /// - Вызов делегата осуществляется по очереди
        /// - Отсутствует дополнительная синхронизация/вызов в дополнительном потоке
        /// - Возможны проблемы при одновременном закрытии формы.
        /// </remarks>
        public static void SafeInvoke(this Control control, Action action)
        {
            // A null or disposed control makes the call a silent no-op: the action is dropped, not
            // run on the calling thread.
            if (control == null || control.IsDisposed)
                return;

            // On the owning thread the action runs inline; calling Invoke there would still work
            // but adds a marshalling round trip.
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }

        /// <summary>
        /// Позволяет асинхронно вызвать метода для контрола из любого потока, в том числе и для не UI потока.
        /// </summary>
        /// <remarks>
        /// Отличия работы метода от метода расширения <see cref="SafeInvoke(Control, Action)"/>:
        /// - Если работает в не UI потоке, то метод не ждет выполнения делегата
        /// - Отсутствует дополнительная синхронизация/вызов в дополнительном потоке
        /// - Возможны проблемы при одновременном закрытии формы.
        /// </remarks>
        public static void AsyncInvoke(this Control control, Action action)
        {
            if (control == null || control.IsDisposed)
                return;

            // BeginInvoke returns at once, so exceptions from the action surface on the UI thread
            // rather than to this caller.
            if (control.InvokeRequired)
                control.BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// Single entry point choosing between the blocking and the queued path; with async false
        /// it behaves like the two-argument SafeInvoke.
        /// </summary>
        public static void SafeInvoke(this Control control, Action action, bool async)
        {
            if (control == null || control.IsDisposed)
                return;

            // The async flag matters only off the owning thread; on it the action always runs
            // synchronously.
            if (control.InvokeRequired)
                if (async)
                    control.BeginInvoke(action);
                else
                    control.Invoke(action);
            else
                action();
        }
    }
}
