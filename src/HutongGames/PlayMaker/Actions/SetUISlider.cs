/*
 * Writes an FSM float and an FSM int into a UISlider's value and numberOfSteps, either once on
 * entry or every frame when everyframe is set. OnEnter caches the slider from the owner target,
 * applies both values, and finishes unless everyframe is on. OnUpdate repeats the work with the
 * cached slider. Unlike the matching read action, neither input is checked for None here, so both
 * are written whenever they differ from the slider.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Syderex/NGUI")]
    [Tooltip("Set the value of a UISlider value. \nNOTE: The Game Object must have a UISlider component attached")]
    public class SetUISlider : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(UISlider))]
        [Tooltip("The Game Object to work with. NOTE: The Game Object must have a a UISlider component attached")]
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
        /// A null owner target leaves _uiSlider unchanged, so a slider cached on an earlier entry
        /// is kept.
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

        private void DoSetValue()
        {
            if (_uiSlider == null)
            {
                LogWarning("Missing UICheckbox component");
                return;
            }

            // The value is assigned before numberOfSteps, and each is assigned only when it
            // differs from the slider's current setting.
            if (_uiSlider.value != slider_value.Value)
            {
                _uiSlider.value = slider_value.Value;
            }

            if (_uiSlider.numberOfSteps != slider_steps.Value)
            {
                _uiSlider.numberOfSteps = slider_steps.Value;
            }
        }
    }
}
