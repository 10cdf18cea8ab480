/*
 * Horizontal wave progress bar. Initialize widens the background and foreground sprites for the
 * wave count, places one point per wave at fixed spacing from a template position, and moves the
 * slider to the current wave. The last point shows a finish sprite and the earlier ones show
 * numbers; points before the current wave are filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProgressMultiwaveView : MonoBehaviour
{    
	/// <summary>
	/// Base sprite widths for a single wave; each further wave adds distanceBetweenPoints.
	/// </summary>
	private const int START_BACKGROUND_SIZE = 180;
	private const int START_FOREGROUND_SIZE = 159;

    [SerializeField]
    private UISprite backgroundProgressSprite;

    [SerializeField]
    private int distanceBetweenPoints;

    [SerializeField]
    private Transform firstProgressPointTransform;

    [SerializeField]
    private UISprite foregroundProgressSprite;

    [SerializeField]
    private float progressFillingSpeed;

    [SerializeField]
    private GameObject progressPointPrefab;

    [SerializeField]
    private UISlider slider;

    [SerializeField]
    private UITable table;

    private int startBackgoundWidth;
    private int startForegroundWidth;
    private readonly List<WavePointView> wavePointViews = new List<WavePointView>();

    public void Initialize(int wavesCount, int currentWaveNumber)
    {
		startBackgoundWidth = START_BACKGROUND_SIZE;
		startForegroundWidth = START_FOREGROUND_SIZE;

        CreateView(wavesCount);
        SetProgressImmediately(currentWaveNumber);
        table.Reposition();
        table.repositionNow = true;
    }

    public void SetCurrentWave(int waveNumber)
    {
        SlideToPoint(waveNumber);
    }

    private void Clear()
    {
        foreach (var wavePoint in wavePointViews)
        {
            Destroy(wavePoint.gameObject);
        }

        wavePointViews.Clear();
    }

    private void AddWavePoins(int wavesCount)
    {
        for (int i = 0; i < wavesCount; i++)
        {
            // instantiate new object
            var newPointGo = Instantiate(progressPointPrefab);
            newPointGo.transform.parent = firstProgressPointTransform.parent;
            // Point i sits i times distanceBetweenPoints to the right of the template point; with
            // a spacing of 100, the third point lands 200 units right. With 3 waves the points
            // read 1, 2 and then the finish sprite.
            newPointGo.transform.localPosition = firstProgressPointTransform.localPosition
                + new Vector3(distanceBetweenPoints * i, 0);

            newPointGo.transform.localScale = Vector3.one;

            var wavePointView = newPointGo.GetComponent<WavePointView>();

            if (i + 1 < wavesCount)
            {
                wavePointView.InitializeWithNumber(i + 1);
            }
            else
            {
                wavePointView.InitializeWithFinishSprite();
            }

            wavePointViews.Add(wavePointView);
        }
    }

    private void CreateView(int wavesCount)
    {
        Clear();

        // With 3 waves and a spacing of 100, the background becomes 380 and the foreground 359
        // wide; zero waves leaves the sprites unchanged once the old points are destroyed.
        if (wavesCount > 0)
        {
            backgroundProgressSprite.width = startBackgoundWidth + (distanceBetweenPoints * (wavesCount - 1));
            foregroundProgressSprite.width = startForegroundWidth + (distanceBetweenPoints * (wavesCount - 1));
 
            AddWavePoins(wavesCount);
        }
    }

    private void SetProgressImmediately(int currentWaveNumber)
    {
        SlideToPoint(currentWaveNumber);
    }

    private void SlideToPoint(int pointNumber)
    {
        // The slider value is the target point's offset from the foreground sprite divided by the
        // background width. For example, with the template at x 20, the foreground at 0, a spacing
        // of 100 and a width of 380, point 2 gives 120 / 380, about 0.32.
        var newSliderValue = firstProgressPointTransform.localPosition.x
             - foregroundProgressSprite.transform.localPosition.x +
            (distanceBetweenPoints * (pointNumber - 1));

        slider.value = newSliderValue / backgroundProgressSprite.width;

        // Fills points 0 to pointNumber - 2, so pointNumber 1 fills none, and values up to the
        // wave count plus one stay within the list.
        for (int i = 0; i < pointNumber - 1; i++)
        {
            wavePointViews[i].FillPoint();
        }
    }
}
