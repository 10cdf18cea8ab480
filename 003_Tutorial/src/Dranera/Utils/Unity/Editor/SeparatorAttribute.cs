/*
 * Field PropertyAttribute holding a separator title and whether the separator goes above the
 * field.
 */
using System;
using UnityEngine;

namespace Dranera.Utils.Unity.Editor
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SeparatorAttribute : PropertyAttribute
	{
		/// <summary>
		/// The form without a title passes string.Empty, so Title is not null here; IsAboveField
		/// defaults to true.
		/// </summary>
		public SeparatorAttribute(bool isAboveField = true) : this(string.Empty, isAboveField)
		{
		}

		public SeparatorAttribute(string title, bool isAboveField = true)
		{
			Title = title;
			IsAboveField = isAboveField;
		}

		public string Title { get; private set; }

		public bool IsAboveField { get; private set; }
	}
}
