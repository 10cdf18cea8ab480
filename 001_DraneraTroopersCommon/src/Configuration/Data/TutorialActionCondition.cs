/*
 * A node in a tutorial condition tree: a name, nested child conditions, and named parameters read
 * through typed getters. HasParameter tests whether a parameter is present. GetParameter and the
 * typed getters throw InvalidOperationException when the name is absent, so an optional parameter
 * needs a HasParameter check first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class TutorialActionCondition
    {
        public TutorialActionCondition()
        {
            InnerConditions = new List<TutorialActionCondition>();
            Parameters = new List<TutorialParameter>();
        }

        public TutorialConditionName Name { get; set; }

        public IList<TutorialActionCondition> InnerConditions { get; private set; }

        public IList<TutorialParameter> Parameters { get; private set; }

        public bool HasParameter(TutorialParameterName name)
        {
            return Parameters.Any(p => p.Name == name);
        }

        /// <summary>
        /// When names repeat, the first match in list order wins.
        /// </summary>
        public TutorialParameter GetParameter(TutorialParameterName name)
        {
            var parameter = Parameters.FirstOrDefault(p => p.Name == name);
            if (parameter == null)
                throw new InvalidOperationException("Can not found tutorial parameter with name " + name);

            return parameter;
        }

        /// <summary>
        /// Each typed getter reads only its own value slot and does not check the parameter's
        /// intended type, so a mismatch returns whatever that slot holds.
        /// </summary>
        public bool GetBooleanParameter(TutorialParameterName name)
        {
            return GetParameter(name).ValueBoolean;
        }

        public string GetStringParameter(TutorialParameterName name)
        {
            return GetParameter(name).ValueString;
        }

        public int GetIntegerParameter(TutorialParameterName name)
        {
            return GetParameter(name).ValueInteger;
        }
    }
}
