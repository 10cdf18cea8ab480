/*
 * Picks a quality tier from screen height and system memory, applies it through QualitySettings
 * and records it for QualitySetupController.
 */
using UnityEngine;

	public class QualityManager
	{
		static int framerate = 60;
		private static int qualityLevel;

		public static int QualityLevel
		{
			get
			{
				return qualityLevel;
			}
		}

		public static void SetQualityLevel()
		{
			Application.targetFrameRate = framerate;
			int systemMemorySize = SystemInfo.systemMemorySize;
			int height = Screen.height;
		    // Tier 0 applies to screens taller than 1000 px or more than 1700 MB of RAM. For
		    // example, 720 px with 1500 MB gives tier 1, and 720 px with 1024 MB gives tier 2.
		    if (height > 1000 || systemMemorySize > 1700)
		    {
		        Logger.Log("Continue with default quality level (should be high).", "UNGROUPED");
		        qualityLevel = 0;
		        QualitySettings.SetQualityLevel(0, true);

		    }
		    else if (systemMemorySize > 1024)
		    {
		        Logger.Log("Setting quality level to medium.", "UNGROUPED");
		        qualityLevel = 1;
		        QualitySettings.SetQualityLevel(1, true);
		    }
		    else
		    {
				Logger.Log("Setting quality level to low.", "UNGROUPED");
				qualityLevel = 2;
				QualitySettings.SetQualityLevel(2, true);
		    }
		}
	}
