/*
 * Copies a UIPanel's alpha into an FSM float variable, either once on entry or every frame when
 * everyframe is set. OnEnter caches the panel found on the owner target, reads it, and calls
 * Finish unless everyframe is on. OnUpdate repeats the read using the cached panel.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Syderex/NGUI")]
    [Tooltip("Get the alpha of a sprite. \nNOTE: The Game Object must have a UIPanel component attached")]
    public class GetUIPanelAlpha : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(UIPanel))]
        [Tooltip("The Game Object to work with. NOTE: The Game Object must have a a UIPanel component attached")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The alpha")]
        [UIHint(UIHint.Variable)]
        public FsmFloat alpha;

        [ActionSection("")]
        [Tooltip("Repeat every frame.")]
        public bool everyframe;

        private UIPanel _uiPanel;

        /// <summary>
        /// A null owner target leaves _uiPanel as it was, so a panel cached on an earlier entry is
        /// still used.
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
            DoGetAlpha();
            // Finishing here makes the read on entry the only one. Otherwise OnUpdate keeps the
            // variable in step with the panel.
            if (!everyframe)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoGetAlpha();
        }

        private void DoGetAlpha()
        {
            if (_uiPanel == null)
            {
                LogWarning("Missing UIPanel component");
                return;
            }

            // The variable is written only when it differs, so an equal value is left untouched.
            if (_uiPanel.alpha != alpha.Value)
            {
                alpha.Value = _uiPanel.alpha;
            }
        }
    }
}
