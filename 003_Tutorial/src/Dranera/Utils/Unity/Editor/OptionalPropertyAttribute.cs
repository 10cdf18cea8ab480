/*
 * Data-free field PropertyAttribute; HardCameraLinker puts it on its camera field.
 */
using System;
using UnityEngine;

namespace Dranera.Utils.Unity.Editor
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class OptionalPropertyAttribute : PropertyAttribute
	{
	}
}
