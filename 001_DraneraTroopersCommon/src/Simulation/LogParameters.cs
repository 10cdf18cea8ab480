/*
 * Wraps a LogKey-to-object dictionary that serves as an action log's parameters, and stores enum
 * values in their int form.
 */
using System;
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Simulation
{
    public class LogParameters
    {
        public LogParameters(Dictionary<LogKey, object> parameters = null)
        {
            // A passed dictionary is kept as is, not copied, so later changes by the caller show
            // up here.
            Parameters = parameters == null ? new Dictionary<LogKey, object>() : parameters;
        }

        private LogParameters()
        {
        }

        public Dictionary<LogKey, object> Parameters
        {
            get; private set;
        }

        public object GetParameter(LogKey key)
        {
            // A missing key throws KeyNotFoundException; the generic form also throws
            // InvalidCastException for a wrong type.
            return Parameters[key];
        }

        public T GetParameter<T>(LogKey key)
        {
            return (T)Parameters[key];
        }

        public void SetParameter(LogKey key, object value)
        {
            // Unboxing to int succeeds only for enums whose underlying type is int.
            if (value is Enum)
            {
                Parameters[key] = (int) value;
                return;
            }

            Parameters[key] = value;
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();

            foreach (var item in Parameters)
            {
                var key = item.Key;
                sb.Append(string.Format("{0}={1}; ", key, item.Value));
            }

            return sb.ToString();
        }
    }
}
