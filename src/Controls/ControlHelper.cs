/*
 * Runs an action on a control's owning thread: it goes through a blocking Invoke when the caller
 * is on another thread, and is called directly otherwise.
 */
using System;
using System.ComponentModel;

namespace DalvaVan.Ccure.MapsVectorExporter.Controls
{
    public static class ControlHelper
    {
        public static void InvokeIfRequired<T>(this T control, Action<T> action) where T : ISynchronizeInvoke
        {
            if (control.InvokeRequired)
            {
                control.Invoke(new Action(() => action(control)), null);
            }
            else
            {
                action(control);
            }
        }
    }
}
