/*
 * Exposes two notifications: a plain update event and an update that carries one object.
 */
using System;

namespace TaldaNor.Module.Win
{
    public interface IViewUpdater
    {
        event EventHandler Update;

        event Action<object> UpdateObject;
    }
}
