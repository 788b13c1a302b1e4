/*
 * Sets whether a UIImageButton is enabled from an FSM bool, either once on entry or every frame
 * when everyframe is set. OnEnter caches the button from the owner target, applies the value, and
 * finishes unless everyframe is on. OnUpdate reapplies the value with the cached button, which
 * keeps the button in step with a changing variable.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Syderex/NGUI")]
    [Tooltip("Set the value of a SetUIImageButtonEnable check. \nNOTE: The Game Object must have a UICheckbox component attached")]
    public class SetUIImageButtonEnable : FsmStateAction
    {
        [Tooltip("The Game Object to work with. NOTE: The Game Object must have a a UICheckbox component attached")]
        [RequiredField]
        [CheckForComponent(typeof(UIImageButton))]
        public FsmOwnerDefault gameObject;

        [Tooltip("The enable")]
        [UIHint(UIHint.FsmBool)]
        public FsmBool check;

        [ActionSection("")]
        [Tooltip("Repeat every frame.")]
        public bool everyframe;


        private UIImageButton _object;

        /// <summary>
        /// A null owner target leaves _object unchanged, so a button cached on an earlier entry is
        /// kept.
        /// </summary>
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
            check = null;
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

            // Assigns only when the state differs, so isEnabled is not set again while it already
            // matches.
            if (_object.isEnabled != check.Value)
            {
                _object.isEnabled = check.Value;
            }
        }
    }
}
