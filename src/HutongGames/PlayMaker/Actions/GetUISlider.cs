/*
 * Reads a UISlider's value and numberOfSteps into FSM variables, either once on entry or every
 * frame when everyframe is set. OnEnter caches the slider from the owner target and performs the
 * read, finishing at once unless everyframe is on. OnUpdate reuses the cached slider. Each
 * variable is filled only when it is not set to None, so either one can be left out.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Syderex/NGUI")]
    [Tooltip("Set the value of a UISlider value. \nNOTE: The Game Object must have a UISlider component attached")]
    public class GetUISlider : FsmStateAction
    {
        [Tooltip("The Game Object to work with. NOTE: The Game Object must have a a UISlider component attached")]
        [RequiredField]
        [CheckForComponent(typeof(UISlider))]
        public FsmOwnerDefault gameObject;

        [Tooltip("Slider Value")]
        [UIHint(UIHint.FsmFloat)]
        public FsmFloat slider_value;

        [Tooltip("Slider Steps")]
        [UIHint(UIHint.FsmInt)]
        public FsmInt slider_steps;

        [ActionSection("")]
        [Tooltip("Repeat every frame.")]
        public bool everyframe;

        private UISlider _uiSlider;

        /// <summary>
        /// If the owner target is null, the cached _uiSlider is not replaced.
        /// </summary>
        private void _getUISlider()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            if (go == null)
            {
                return;
            }

            _uiSlider = go.GetComponent<UISlider>();
        }

        /// <summary>
        /// Reset our parameters
        /// </summary>
        public override void Reset()
        {
            gameObject = null;
            slider_value = null;
            slider_steps = null;
            everyframe = false;
        }

        public override void OnEnter()
        {
            _getUISlider();
            DoSetValue();
            if (!everyframe)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoSetValue();
        }

        /// <summary>
        /// Despite its name, this copies from the slider into the variables and never the other
        /// way.
        /// </summary>
        private void DoSetValue()
        {
            if (_uiSlider == null)
            {
                LogWarning("Missing UICheckbox component");
                return;
            }

            // A None variable is skipped entirely. Otherwise it is written only when it differs
            // from the slider's current value.
            if (!slider_value.IsNone && _uiSlider.value != slider_value.Value)
            {
                slider_value.Value = _uiSlider.value;
            }

            // Steps are handled the same way as the value, independently of it.
            if (!slider_steps.IsNone && _uiSlider.numberOfSteps != slider_steps.Value)
            {
                slider_steps.Value = _uiSlider.numberOfSteps;
            }
        }
    }
}
