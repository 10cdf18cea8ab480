/*
 * Chooses HD textures for screens wider than 1024 pixels and SD otherwise; a width of exactly 1024
 * gets SD.
 */
using UnityEngine;

	public class TexturesDefinitionSelector
	{
		private const int hdWidth = 1024;

		public static TexturesDefinition GetTargetTexturesDefinition()
		{
			if (Screen.width > hdWidth)
			{
				return TexturesDefinition.HD;
			}
			return TexturesDefinition.SD;
		}
	}
