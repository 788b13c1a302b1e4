/*
 * Calls Reposition on a UIGrid when a bool input is true, either once on entry or on every frame
 * while everyframe is set. OnEnter caches the grid found on the owner target and runs the check,
 * then finishes unless everyframe is on. OnUpdate repeats the check with the cached grid.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Syderex/NGUI")]
    [Tooltip("Set the value of a UIGrid. \nNOTE: The Game Object must have a UIGrid component attached")]
    public class SetUIGrid : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(UIGrid))]
        [Tooltip("The Game Object to work with. NOTE: The Game Object must have a a UIGrid component attached")]
        public FsmOwnerDefault gameObject;

        [Tooltip("Reposition Now")]
        [UIHint(UIHint.FsmBool)]
        public FsmBool reposition_now;

        [ActionSection("")]
        [Tooltip("Repeat every frame.")]
        public bool everyframe;

        private UIGrid _target;

        /// <summary>
        /// A null owner target leaves _target unchanged.
        /// </summary>
        private void _getTarget()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            if (go == null)
            {
                return;
            }

            _target = go.GetComponent<UIGrid>();
        }

        /// <summary>
        /// Reset our parameters
        /// </summary>
        public override void Reset()
        {
            gameObject = null;
            reposition_now = null;
            everyframe = false;
        }

        public override void OnEnter()
        {
            _getTarget();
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
            if (_target == null)
            {
                LogWarning("Missing UIGrid component");
                return;
            }

            // With everyframe set and reposition_now true, Reposition runs on every update, not
            // just once. When the value is false, the call does nothing beyond the component
            // check.
            if (reposition_now.Value)
            {
                _target.Reposition();
            }
        }
    }
}
