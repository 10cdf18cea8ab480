/*
 * Data-free PropertyAttribute that can be applied only to fields.
 */
using System;
using UnityEngine;

namespace Dranera.Utils.Unity.Editor
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class FeatureNotImplementedYetAttribute : PropertyAttribute
	{
	}
}
