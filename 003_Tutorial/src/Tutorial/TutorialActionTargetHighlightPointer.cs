namespace Tutorial
{
    /// <summary>
    /// Points at the tagged object through its interaction target highlight. The object is looked
    /// up again on each call, so the pointer follows the object that carries the tag now.
    /// </summary>
    public sealed class TutorialActionTargetHighlightPointer : ITutorialActionPointer
    {
        private readonly GameObjectTagName targetTag;
        private TutorialInteractionTargetHighlight highlight;

        public TutorialActionTargetHighlightPointer(GameObjectTagName targetTag)
        {
            this.targetTag = targetTag;
        }

        public void Show()
        {
            highlight = GameObjectTag.GetTaggedComponent<TutorialInteractionTargetHighlight>(targetTag, true);

            if (highlight)
            {
                highlight.Enable();
            }
        }

        public void Hide()
        {
            if (highlight)
            {
                highlight.Disable();
            }

            highlight = null;
        }
    }
}
