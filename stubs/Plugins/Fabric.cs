// A plain stand-in for the Fabric Crashlytics SDK: it keeps and prints the log lines it is given, so a run and the tests can see them.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        /// <summary>
        /// Every logged line, oldest first.
        /// </summary>
        public static readonly List<string> Logs = new List<string>();

        public static void Log(string message)
        {
            Logs.Add(message);
            Debug.Log("Crashlytics: " + message);
        }
    }
}
