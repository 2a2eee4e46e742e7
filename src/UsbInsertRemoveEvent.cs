/*
 * Passes a window message to the callback only when it is WM_DEVICECHANGE and ignores every other
 * message.
 */
using System;
using System.Windows.Forms;

namespace StepDriver
{
    /// <summary>
    /// USB 设备插拔消息
    /// </summary>
    internal static class UsbInsertRemoveEvent
    {
        private const int WM_DEVICECHANGE = 0x0219;

        internal static void Do(Message m, Action<Message> action)
        {
            if (m.Msg == WM_DEVICECHANGE) action(m);
        }
    }
}
