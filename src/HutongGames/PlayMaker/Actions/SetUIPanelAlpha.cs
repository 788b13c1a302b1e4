/*
 * Writes an FSM float into a UIPanel's alpha, either once on entry or every frame when everyframe
 * is set. OnEnter caches the panel from the owner target, applies the value, and finishes unless
 * everyframe is on. OnUpdate reapplies the value with the cached panel, so a variable changed
 * elsewhere keeps driving the panel.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Syderex/NGUI")]
    [Tooltip("Set the alpha of a UIPanel. \nNOTE: The Game Object must have a UIPanel component attached")]
    public class SetUIPanelAlpha : FsmStateAction
    {
        [Tooltip("The Game Object to work with. NOTE: The Game Object must have a a UIPanel component attached")]
        [RequiredField]
        [CheckForComponent(typeof(UIPanel))]
        public FsmOwnerDefault gameObject;

        [Tooltip("The alpha")]
        [UIHint(UIHint.FsmFloat)]
        public FsmFloat alpha;

        [ActionSection("")]
        [Tooltip("Repeat every frame.")]
        public bool everyframe;

        private UIPanel _uiPanel;

        /// <summary>
        /// A null owner target leaves _uiPanel unchanged, so a panel cached on an earlier entry is
        /// kept.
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
        /// Reset our parameters
        /// </summary>
        public override void Reset()
        {
            gameObject = null;
            alpha = null;
            everyframe = false;
        }

        public override void OnEnter()
        {
            _getUIPanel();
            DoSetAlpha();
            if (!everyframe)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoSetAlpha();
        }

        private void DoSetAlpha()
        {
            if (_uiPanel == null)
            {
                LogWarning("Missing UIPanel component");
                return;
            }

            // Assigns only when the values differ, so an unchanged value causes no write to the
            // panel.
            if (_uiPanel.alpha != alpha.Value)
            {
                _uiPanel.alpha = alpha.Value;
            }
        }
    }
}
