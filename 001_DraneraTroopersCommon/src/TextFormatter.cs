/*
 * Turns a template with named placeholders such as {Dmg} or {Dmg:0.0} into a composite-format
 * template with positional placeholders, plus the array of values to pass to string.Format. Known
 * keys are numbered in the order they appear, unknown ones are removed, and keys starting with the
 * expression prefix are evaluated at a given parameters level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    public static class TextFormatter
    {
        private const string ExpressionParameterPrefix = "Exp.";
        
        public static Tuple<string, object[]> GetStringFormat(string template, IDictionary<string, object> parameters)
        {
            AssertUtils.NotEmpty(template, "template");
            AssertUtils.NotNull(parameters, "parameters");

            // Parameter expressions are evaluated at level 0 in this overload.
            return GetStringFormat(template, parameters, 0);
        }

        public static Tuple<string, object[]> GetStringFormat(string template, IDictionary<string, object> parameters, int parametersLevel)
        {
            AssertUtils.NotEmpty(template, "template");
            AssertUtils.NotNull(parameters, "parameters");

            // Splitting on both braces leaves the placeholder contents at odd indices; "Deal
            // {Dmg:0.0} to {Target}" yields "Dmg:0.0" and "Target".
            var paramKeys = template.Split(new char[] { '{', '}' }).Where((item, itemIndex) => itemIndex % 2 != 0).ToList();
            var formattedTemplate = template;
            var descriptionParams = new List<object>();

            int index = 0;
            foreach (var paramConfigString in paramKeys)
            {
                // The key is the text before the first colon; anything after it is kept as the
                // format suffix.
                var paramKey = paramConfigString.Split(new[] { ':' })[0];
                if (parameters.ContainsKey(paramKey))
                {
                    // Example: "{Dmg:0.0}" becomes "{0:0.0}" and the next known key gets index 1,
                    // so the values array lines up with the indices.
                    formattedTemplate = formattedTemplate.Replace("{" + paramConfigString + "}", "{" + index + paramConfigString.Substring(paramKey.Length) + "}");
                    var descriptionParamValue = GetDescriptionParamValue(paramKey, parametersLevel, parameters);
                    descriptionParams.Add(descriptionParamValue);
                    index++;
                }
                else
                {
                    // A placeholder with no matching parameter is removed from the text.
                    formattedTemplate = formattedTemplate.Replace("{" + paramConfigString + "}", string.Empty);
                }
            }

            return new Tuple<string, object[]>(formattedTemplate, descriptionParams.ToArray());
        }

        private static object GetDescriptionParamValue(string paramKey, int parametersLevel, IDictionary<string, object> parameters)
        {
            var value = parameters[paramKey];

            // Values under keys starting with "Exp." are ParameterExpressions, evaluated at
            // parametersLevel; all other values pass through unchanged.
            if (paramKey.StartsWith(ExpressionParameterPrefix))
            {
                return ((ParameterExpression)value).Calculate(parametersLevel);
            }

            return value;
        }
    }
}
