/*
 * One NGUI screen-space hint label. Setup applies text, color and font size, and sizes the label
 * against the screen width. Show places the hint, and MoveUpAfterDelay waits out the delay, fades
 * the label in and slides it up by the final height offset, then sets IsShown. FadeAfterDelay then
 * fades the label out and raises ShowFinished. While hints move, the controller reads IsShown,
 * CachedTransform and both offsets. Timing uses scaled time.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIHint : MonoBehaviour
{
    private const float WIDTH = 2570f;
    private const float HEIGHT = 1500f;
    private const float ASPECT = WIDTH / HEIGHT;
    private const float APPEARING_TIME = .4f;
    private const float DISAPPEARING_TIME = 3.5f;
    private const float EPSILON = 1f;
    private const int DEFAULT_FONT_SIZE = 80;

    [SerializeField]
    private UILabel messageLabel;

    private Transform myTransform;
    private float showingTime;
    /// <summary>
    /// Counts down delay plus appearing time. The first loop waits until only the appearing time
    /// remains, and the second spends the rest while moving.
    /// </summary>
    private float timeLeftToStopMovement;
    private float finalHintHeighOffset;
    private float minOffsetBetweenHints;
    public event Action<UIHint> ShowFinished;

    public Transform CachedTransform
    {
        get
        {
            return this.myTransform;
        }
    }

    public bool IsShown { get; private set; }

    public float FinalHintHeighOffset
    {
        get
        {
            return this.finalHintHeighOffset;
        }
    }

    public float MinOffsetBetweenHints
    {
        get
        {
            return this.minOffsetBetweenHints;
        }
    }

    private void Awake()
    {
        this.myTransform = this.transform;
        this.Setup(string.Empty, Color.white, DEFAULT_FONT_SIZE);
    }
        
    public void Setup(string message, Color textColor, int fontSize)
    {
        this.messageLabel.text = message;
        // RGB is kept but alpha is near zero, and label alpha starts at 0, so the text stays
        // invisible until the fade-in tween.
        this.messageLabel.color = new Color(textColor.r, textColor.g, textColor.b, 0.00001f);
        this.messageLabel.alpha = 0f;
        this.messageLabel.fontSize = fontSize;
        this.messageLabel.UpdateNGUIText();
        Vector2 screenSize = NGUITools.screenSize;
        float currentAspect = screenSize.x / screenSize.y;
        // The reference aspect is 2570 / 1500 ≈ 1.713. On a narrower screen the cap is 2570;
        // otherwise it widens with the screen. For example, 16:9 gives 1500 × 1.778 ≈ 2667.
        float width = ASPECT > currentAspect ? WIDTH : HEIGHT * currentAspect;
        Vector2 printSize = NGUIText.CalculatePrintedSize(message);

        // Text wider than the cap is wrapped at the cap with height growing, then the width
        // shrinks to the wrapped printed width. Narrower text gets exactly its printed width.
        if(printSize.x > width)
        {
            this.messageLabel.width = (int)width;
            this.messageLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            this.messageLabel.width = (int)this.messageLabel.printedSize.x;
        }
        else
        {
            this.messageLabel.width = (int)printSize.x;
            this.messageLabel.overflowMethod = UILabel.Overflow.ResizeFreely; 
        }
    }

    public void Show(
        float minOffsetBetweenHints,
        Vector3 hintPosition,
        float finalHeighOffset,
        float delay,
        float hintShowingTime,
        float apearingTime = APPEARING_TIME,
        float disappearingTime = DISAPPEARING_TIME)
    {
        this.showingTime = hintShowingTime;
        this.timeLeftToStopMovement = apearingTime + delay;
        this.IsShown = false;
        // The controller uses this spacing. For example, printed height 160, base offset 120 and
        // font size 80 give 200.
        this.minOffsetBetweenHints = this.messageLabel.printedSize.y + minOffsetBetweenHints - this.messageLabel.fontSize;
        this.finalHintHeighOffset = finalHeighOffset;
        this.myTransform.localPosition = Vector3.zero;

        this.myTransform.position = hintPosition;
        // The target is built from the local position that results from placing the hint at
        // hintPosition. It rises finalHeighOffset in local y, with z forced to 0.
        Vector3 targetPosition = new Vector3(this.myTransform.localPosition.x, this.myTransform.localPosition.y + finalHeighOffset, 0);
        this.StartCoroutine(this.MoveUpAfterDelay(targetPosition, apearingTime, disappearingTime));
    }

    private IEnumerator MoveUpAfterDelay(Vector3 targetPosition, float apearingTime, float disappearingTime)
    {
        while (this.timeLeftToStopMovement > apearingTime)
        {
            this.timeLeftToStopMovement -= Time.deltaTime;
            yield return null;
        }

        TweenAlpha.Begin(this.messageLabel.gameObject, 0.13333334f, 1f); 
        while (this.timeLeftToStopMovement > 0f)
        {
            // The lerp starts from the current position each frame, with a factor that rises
            // toward 1, so the hint slows into the target. Once it is within EPSILON (1 unit) of
            // the target in y, it snaps there and the loop ends.
            Vector3 position = Vector3.Lerp(this.myTransform.localPosition, targetPosition, 1 - this.timeLeftToStopMovement / apearingTime);
            if (Mathf.Abs(position.y - targetPosition.y) < EPSILON)
            {
                this.timeLeftToStopMovement = 0f;
                this.myTransform.localPosition = targetPosition;
            }
            else
            {
                this.myTransform.localPosition = position;
                this.timeLeftToStopMovement -= Time.deltaTime;
                yield return null;
            }
        }

        this.myTransform.localPosition = targetPosition;
        this.IsShown = true;
        this.timeLeftToStopMovement = 0f;
        this.StartCoroutine(this.FadeAfterDelay(disappearingTime));
    }

    private IEnumerator FadeAfterDelay(float disappearingTime)
    {
        // The hint stays visible for showingTime minus disappearingTime after settling. The alpha
        // tween and a second wait of disappearingTime then complete the show.
        yield return new WaitForSeconds(this.showingTime - disappearingTime);

        TweenAlpha.Begin(this.messageLabel.gameObject, disappearingTime, 0.0001f);
        yield return new WaitForSeconds(disappearingTime);

        this.messageLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        this.OnShowFinished(this);
    }

    private void OnShowFinished(UIHint hint)
    {
        var handler = this.ShowFinished;
        if (handler != null)
        {
            handler(hint);
        }
    }
}
