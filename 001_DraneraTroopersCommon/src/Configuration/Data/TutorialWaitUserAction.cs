/*
 * Describes the user action a tutorial step waits for: a name, a list of required locations and
 * named parameters. Parameter lookup works as in TutorialActionCondition. HasParameter tests
 * whether a parameter is present, while GetParameter and the typed getters take the first match
 * and throw InvalidOperationException when the name is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class TutorialWaitUserAction
    {
        public TutorialWaitUserAction()
        {
            RequiredLocationsUnion = new List<TutorialLocationName>();
            Parameters = new List<TutorialParameter>();
        }

        public TutorialWaitUserActionName Name { get; set; }

        public IList<TutorialLocationName> RequiredLocationsUnion { get; private set; }

        public IList<TutorialParameter> Parameters { get; private set; }

        public bool HasParameter(TutorialParameterName name)
        {
            return Parameters.Any(p => p.Name == name);
        }

        /// <summary>
        /// When names repeat, the first parameter in list order is returned.
        /// </summary>
        public TutorialParameter GetParameter(TutorialParameterName name)
        {
            var parameter = Parameters.FirstOrDefault(p => p.Name == name);
            if (parameter == null)
                throw new InvalidOperationException("Can not found tutorial parameter with name " + name);

            return parameter;
        }

        /// <summary>
        /// Reads only the boolean slot and does not check that the parameter was meant to be
        /// boolean.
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
