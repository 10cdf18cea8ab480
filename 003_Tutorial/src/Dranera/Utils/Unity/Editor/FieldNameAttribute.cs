/*
 * Field PropertyAttribute carrying a name string, set in the constructor and exposed read-only as
 * FieldName.
 */
using System;
using UnityEngine;

namespace Dranera.Utils.Unity.Editor
{
	[AttributeUsage(AttributeTargets.Field)]
	public class FieldNameAttribute : PropertyAttribute
	{
		public FieldNameAttribute(string fieldName)
		{
			FieldName = fieldName;
		}
		
		public string FieldName { get; private set; }
	}
}
