/*
 * Sets the enabled state and the four state sprite names of a UIImageButton, either once on entry
 * or every frame when everyframe is set. OnEnter caches the button from the owner target, applies
 * the settings, and finishes unless everyframe is on. Each call does one of two things. If the
 * button's enabled state differs from Button_Enable, it changes only that state. Otherwise it
 * copies any given sprite names and shows the normal sprite on the button's target. On a single
 * run where the state changes, no sprite names are applied.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Syderex/NGUI")]
    [Tooltip("Set the value of a SetUIImageButtonEnable check. \nNOTE: The Game Object must have a UICheckbox component attached")]
    public class SetUIImageButton : FsmStateAction
    {
        [Tooltip("The Game Object to work with. NOTE: The Game Object must have a a UICheckbox component attached")]
        [RequiredField]
        [CheckForComponent(typeof(UIImageButton))]
        public FsmOwnerDefault gameObject;

        [Tooltip("The enable")]
        [UIHint(UIHint.FsmBool)]
        public FsmBool Button_Enable;

        /// <summary>
        /// Each name is applied only when it is not None and not empty; an empty string keeps the
        /// button's current sprite for that state.
        /// </summary>
        public FsmString img_normal;
        public FsmString img_hover;
        public FsmString img_pressed;
        public FsmString img_disabled;

        [ActionSection("")]
        public bool everyframe;


        private UIImageButton _object;

        private void _getObject()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            if (go == null)
            {
                return;
            }

            _object = go.GetComponent<UIImageButton>();
        }

        /// <summary>
        /// Reset our parameters
        /// </summary>
        public override void Reset()
        {
            gameObject = null;
            // The button defaults to enabled, so a newly added action does not disable it.
            Button_Enable = true;
            img_normal = null;
            img_hover = null;
            img_pressed = null;
            img_disabled = null;
            everyframe = false;
        }

        public override void OnEnter()
        {
            _getObject();
            DoSetCheck();
            if (!everyframe)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoSetCheck();
        }

        private void DoSetCheck()
        {
            if (_object == null)
            {
                LogWarning("Missing UIImageButton component");
                return;
            }

            // Changing the enabled state and applying sprites never happen in the same call. With
            // everyframe on, the sprites are applied on the next update, once the state matches.
            if (_object.isEnabled != Button_Enable.Value)
            {
                _object.isEnabled = Button_Enable.Value;
            }
            else
            {
                if (!img_normal.IsNone && !string.IsNullOrEmpty(img_normal.Value))
                {
                    _object.normalSprite = img_normal.Value;
                }
                if (!img_hover.IsNone && !string.IsNullOrEmpty(img_hover.Value))
                {
                    _object.hoverSprite = img_hover.Value;
                }
                if (!img_pressed.IsNone && !string.IsNullOrEmpty(img_pressed.Value))
                {
                    _object.pressedSprite = img_pressed.Value;
                }
                if (!img_disabled.IsNone && !string.IsNullOrEmpty(img_disabled.Value))
                {
                    _object.disabledSprite = img_disabled.Value;
                }

                // Shows the normal sprite immediately, whether or not a new normal name was given,
                // replacing whatever sprite the target currently displays.
                _object.target.spriteName = _object.normalSprite;
            }

        }
    }
}
