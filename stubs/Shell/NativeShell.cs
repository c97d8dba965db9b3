// Shell stand-in: the native iOS shell that hosts the app on a phone or tablet. The app's messages to it
// (start/stop locating, back to the native view, toasts, the chosen house layout) are recorded in order
// and printed. Where the shell answers (the location reply GeteLocalPos), the answer comes from input:
// the start's `send <object> <method> <arg>` or a test's SendMessage, as UnitySendMessage delivers it.
using System;
using System.Collections.Generic;

namespace Shell
{
    public static class NativeShell
    {
        /// <summary>Each message as "method arg arg...", in the order sent.</summary>
        public static readonly List<string> Messages = new List<string>();

        public static void Send(string method, params string[] args)
        {
            string message = args.Length == 0 ? method : method + " " + string.Join(" ", args);
            Messages.Add(message);
            Console.WriteLine("shell: " + message);
        }
    }
}
