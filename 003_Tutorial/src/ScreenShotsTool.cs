/*
 * Saves PNG screenshots at each configured resolution when the K key is pressed. Each shot renders
 * all listed cameras, in depth order, into one RenderTexture of that size. It reads the result
 * back into a Texture2D and writes a file named with the resolution and a timestamp into
 * targetFolder.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

	public sealed class ScreenShotsTool : MonoBehaviour
	{
		private const string DATE_FORMAT_SCREEN = "yyyy-MM-dd_HH-mm-ss";
		private const string SCREEN_SHOT_NAME_PATTERN = "screen_{0}x{1}_{2}.png";
		private const string SHOOTING_TRIGGER_KEY = "k";

		[SerializeField]
		private string targetFolder = "C:/PT_ScreenShots";
		[SerializeField]
		private Vector2[] screenShotsResolutions;
		[SerializeField]
		private List<Camera> cameras;

		private bool takeShot;

		private void Start()
		{
			// Ascending depth order makes later cameras draw over earlier ones, as they do on
			// screen.
			cameras.Sort((cam1, cam2)=>
			{
				return cam1.depth.CompareTo(cam2.depth);
			});
		}

		private string GetScreenShotName(int width, int height)
		{
			string timeStamp = DateTime.Now.ToString(DATE_FORMAT_SCREEN);  
			return string.Format(SCREEN_SHOT_NAME_PATTERN, width, height, timeStamp);
		}

		private void LateUpdate()
		{
			// TakeShot clears the flag, but only after the loop has started, so one key press
			// yields one file per resolution.
			takeShot |= Input.GetKeyDown(SHOOTING_TRIGGER_KEY);
			if (takeShot)
			{
				foreach (var resolution in screenShotsResolutions)
				{
					TakeShot(resolution);
				}
			}
		}

		private void TakeShot(Vector2 resolution)
		{
			// The 24-bit depth buffer lets cameras that depth-test render correctly into the
			// target.
			var rt = new RenderTexture((int)resolution.x, (int)resolution.y, 24);

			foreach (var camera in cameras)
			{
				camera.targetTexture = rt;
			}

			var screenShot = new Texture2D((int)resolution.x, (int)resolution.y, TextureFormat.RGB24, false);
			foreach (var camera in cameras)
			{
				camera.Render();
			}
			RenderTexture.active = rt;

			// ReadPixels reads from RenderTexture.active, which was just set to rt.
			screenShot.ReadPixels(new Rect(0, 0, (int)resolution.x, (int)resolution.y), 0, 0);

			foreach (var camera in cameras)
			{
				camera.targetTexture = null;
			}

			RenderTexture.active = null;

			Destroy(rt);

			byte[] bytes = screenShot.EncodeToPNG();
			string filename = GetScreenShotName((int)resolution.x, (int)resolution.y);

			SaveScreenShot(targetFolder, filename, bytes);

			Debug.Log(string.Format("Took screenshot to: {0}", filename));

			takeShot = false;
		}

		private void SaveScreenShot(string folder, string filename, byte[] bytes)
		{
			var exists = Directory.Exists(folder);
			if (!exists)
			{
				Directory.CreateDirectory(folder);
			}

			// Joins with a forward slash, giving for example
			// C:/PT_ScreenShots/screen_1920x1080_<timestamp>.png.
			var fileWithPath = string.Format("{0}/{1}", folder, filename);
			File.WriteAllBytes(fileWithPath, bytes);
		}
	}
