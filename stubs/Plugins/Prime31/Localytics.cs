// Stand-in for Prime31 Localytics: analytics that send nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    /// <summary>
    /// Sessions, events and screens go nowhere; with logging enabled each one is written to the log.
    /// </summary>
    public static class Localytics
    {
        private static bool isLoggingEnabled;

        public static void init()
        {
        }

        public static void startSession()
        {
            Log("session started");
        }

        public static void setLoggingEnabled(bool loggingEnabled)
        {
            isLoggingEnabled = loggingEnabled;
        }

        public static void tagEventWithAttributes(string eventName, Dictionary<string, string> attributes)
        {
            Log("event " + eventName);
        }

        public static void tagEventWithAttributesAndCustomerValue(string eventName, Dictionary<string, string> attributes, long customerValueIncrease)
        {
            Log("event " + eventName + ", customer value " + customerValueIncrease);
        }

        public static void tagScreen(string screenName)
        {
            Log("screen " + screenName);
        }

        private static void Log(string message)
        {
            if (isLoggingEnabled)
            {
                Debug.Log("Localytics (not sent): " + message);
            }
        }
    }
}
