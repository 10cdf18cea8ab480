/*
 * Tutorial message panel. Show activates the object, plays the show transition and the appear
 * animation, then types the message text through the typewriter. Hide forces typing to finish,
 * resets the typewriter and starts the hide transition. The object is deactivated only when that
 * transition reports Hidden. The typewriter's finished event is re-raised as
 * TypewriterFinishedTyping, and IsMessageTyping lets callers decide whether a tap should finish
 * the typing.
 */
using System;
using UnityEngine;
using Dranera.Utils.Unity;

namespace Tutorial
{
    public sealed class TutorialMessageView : MonoBehaviour
    {
        [SerializeField]
        private UILabelTypewriter typeWriter;

        [SerializeField]
        private UITransition animatedTransition;

        [SerializeField]
        private UIControlAnimation appearAnimation;

        public bool IsMessageTyping
        {
            get
            {
                return this.typeWriter.IsTyping;
            }
        }

        public event Action TypewriterFinishedTyping;

        private void Awake()
        {
            // Subscribed once in Awake, so the re-raised event works for every later Show.
            this.typeWriter.FinishedTyping += this.Typewriter_FinishedTyping;
        }

        public void Show(TutorialMessage message)
        {
            this.ShowView();
            this.typeWriter.StartTyping(message.Text);
        }

        public void Hide()
        {
            this.FinishTyping();
            this.typeWriter.ResetTypingParameters();
            this.HideView();
        }

        public void FinishTyping()
        {
            this.typeWriter.FinishTyping();
        }

        private void ShowView()
        {
            this.gameObject.SetActive(true);
            this.animatedTransition.Show(false);
            this.appearAnimation.Play();
        }

        private void HideView()
        {
            // Deactivation waits for the Hidden callback so the hide transition can play out.
            this.animatedTransition.Hidden += this.AnimatedTransition_Hidden;
            this.animatedTransition.Hide(false);
        }

        private void AnimatedTransition_Hidden()
        {
            gameObject.SetActive(false);
        }

        private void Typewriter_FinishedTyping()
        {
            this.OnTypewriterFinishedTyping();
        }

        private void OnTypewriterFinishedTyping()
        {
            Action handler = TypewriterFinishedTyping;
            if (handler != null)
                handler();
        }
    }
}
