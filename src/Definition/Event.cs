/*
 * Provides named events that forms can subscribe to and raise without referencing each other.
 * NotifyEvent wraps five events, each with a raise method that does nothing when no handler is
 * attached. NotifyManager exposes three shared static instances; ReadDriverValues, for example,
 * raises ReadWriteRefresh through Notify after a successful read.
 */
using System;

namespace StepDriver.Definition
{
    internal class NotifyEvent
    {
        public delegate void EventHandler(object sender, EventArgs e);
        public event EventHandler OnEvent;
        public event EventHandler BlankLabel;
        public event EventHandler CloseTimer;
        public event EventHandler OpenTimer;
        public event EventHandler ChangeRTControlsState;
        /// <summary>
        /// Both arguments default to null, so handlers must accept a null sender and null
        /// EventArgs.
        /// </summary>
        public void Notify(object sender = null, EventArgs e = null)
        {
            if (OnEvent != null)
                OnEvent(sender, e);
        }

        public void Blanking_Label(object sender, EventArgs e)
        {
            if (BlankLabel != null)
            {
                BlankLabel(sender, e);
            }
        }

        public void Close_Timer(object sender = null, EventArgs e = null)
        {
            if (CloseTimer != null)
            {
                CloseTimer(sender, e);
            }
        }

        public void Open_Timer(object sender = null, EventArgs e = null)
        {
            if (OpenTimer != null)
            {
                OpenTimer(sender, e);
            }
        }

        public void Change_RTControlsState(object sender, EventArgs e)
        {
            if (ChangeRTControlsState != null)
            {
                ChangeRTControlsState(sender, e);
            }
        }
    }

    internal class NotifyManager
    {
        /// <summary>
        /// These are static and created once, so every subscriber and raiser in the process shares
        /// the same instances.
        /// </summary>
        public static NotifyEvent ReadWriteRefresh = new NotifyEvent();
        public static NotifyEvent ChangeControlState = new NotifyEvent();
        public static NotifyEvent OpenFileEvent = new NotifyEvent();
    }
}
