/*
 * Drives a UIPanel's alpha along an animation curve, using the AnimateFsmAction base to hold the
 * curve, the calculation and the per-frame result. OnEnter finds the panel and fills the base's
 * one-element arrays for start value, curve and calculation, then calls Init. Each OnUpdate copies
 * resultFloats[0] into the panel while the base reports isRunning. When the base raises
 * finishAction, the final value is applied and finishing waits for the following update, where
 * Finish runs and finishEvent is sent unless looping is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Syderex/NGUI")]
    [Tooltip("Animates the alpha of a sprite. \nNOTE: The Game Object must have a UIPanel component attached")]
    public class AnimatedUIPanelAlpha : AnimateFsmAction
    {
        [Tooltip("The Game Object to work with. NOTE: The Game Object must have a a UIPanel component attached")]
        [RequiredField]
        [CheckForComponent(typeof(UIPanel))]
        public FsmOwnerDefault gameObject;

        /// <summary>
        /// Holds the last alpha this action wrote. Reset sets it to 0, and OnEnter uses it as the
        /// animation's start value, so the start is not read from the panel itself.
        /// </summary>
        private float alpha;

        [RequiredField]
        public FsmAnimationCurve animCurve;

        [Tooltip("Calculation lets you set a type of curve deformation that will be applied to floatVariable")]
        public AnimateFsmAction.Calculation calculation;

        private bool finishInNextStep;

        private UIPanel _uiPanel;

        /// <summary>
        /// If the owner target is null, this returns without touching _uiPanel, so a panel cached
        /// on an earlier entry is kept.
        /// </summary>
        private void _getUIPanel()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            if (go == null)
            {
                return;
            }

            _uiPanel = go.GetComponent<UIPanel>();
        }

        /// <summary>
        /// Sets the alpha.
        /// </summary>
        private void DoSetAlpha()
        {
            if (_uiPanel == null)
            {
                LogWarning("Missing UIPanel component");
                return;
            }

            if (_uiPanel.alpha != alpha)
            {
                _uiPanel.alpha = alpha;
            }
        }

        /// <summary>
        /// Reset our parameters
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            alpha = 0;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            _getUIPanel();
            finishInNextStep = false;
            resultFloats = new float[1];
            fromFloats = new float[1];
            // Only index 0 is used; it pairs with the single curve and calculation set below.
            fromFloats[0] = alpha;
            calculations = new[] { calculation };
            curves = new[] { animCurve.curve };
            Init();
        }

        public override void OnExit()
        {

        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (isRunning)
            {
                alpha = resultFloats[0];
                DoSetAlpha();
            }

            // This check comes before the flag is set below, so Finish happens one update after
            // finishAction is seen. On update N the final alpha is applied and the flag is set; on
            // update N+1 the action finishes and sends finishEvent. With looping on, this branch
            // never finishes the action.
            if ((finishInNextStep && !looping))
            {
                Finish();

                if (finishEvent != null)
                {
                    Fsm.Event(finishEvent);
                }
            }

            if (finishAction && !finishInNextStep)
            {

                alpha = resultFloats[0];
                finishInNextStep = true;
                DoSetAlpha();
            }

        }
    }
}
