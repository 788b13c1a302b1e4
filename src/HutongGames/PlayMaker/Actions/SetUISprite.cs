/*
 * Sets a UISprite's sprite name and tint color from FSM inputs, either once on entry or every
 * frame when everyframe is set. OnEnter caches the sprite from the owner target, applies the data,
 * and finishes unless everyframe is on. OnUpdate repeats the work with the cached sprite. A new
 * sprite name can also resize the sprite through MakePixelPerfect, which is on by default.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Syderex/NGUI")]
    [Tooltip("Set the image of a UILabel. \nNOTE: The Game Object must have a UISprite component attached")]
    public class SetUISprite : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(UISprite))]
        [Tooltip("The Game Object to work with. NOTE: The Game Object must have a a UISprite component attached")]
        public FsmOwnerDefault gameObject;

        [Tooltip("text")]
        [UIHint(UIHint.FsmString)]
        public FsmString image_name;

        [Tooltip("The color")]
        [UIHint(UIHint.FsmColor)]
        public FsmColor color;

        [Tooltip("Make PixelPerfect")]
        [UIHint(UIHint.FsmBool)]
        public FsmBool make_pixel_perfect;

        [ActionSection("")]
        [Tooltip("Repeat every frame.")]
        public bool everyframe;

        private UISprite _uiSprite;

        /// <summary>
        /// A null owner target leaves _uiSprite unchanged, so a sprite cached on an earlier entry
        /// is kept.
        /// </summary>
        private void _getUISprite()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            if (go == null)
            {
                return;
            }

            _uiSprite = go.GetComponent<UISprite>();
        }

        /// <summary>
        /// Reset our parameters
        /// </summary>
        public override void Reset()
        {
            gameObject = null;
            image_name = null;
            color = new FsmColor();
            // The tint defaults to opaque white, with all four channels set to 1.
            color.Value = new Color(1, 1, 1, 1);
            everyframe = false;
            make_pixel_perfect = true;
        }

        public override void OnEnter()
        {
            _getUISprite();
            DoSetData();
            if (!everyframe)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoSetData();
        }

        private void DoSetData()
        {
            if (_uiSprite == null)
            {
                LogWarning("Missing UISprite component");
                return;
            }

            // MakePixelPerfect runs only when the name actually changes. With everyframe on, it is
            // therefore not repeated each frame for the same name.
            if (!image_name.IsNone && image_name.Value != _uiSprite.spriteName)
            {
                _uiSprite.spriteName = image_name.Value;
                if (make_pixel_perfect.Value)
                {
                    _uiSprite.MakePixelPerfect();
                }
            }

            // A None color leaves the sprite's color alone; otherwise the color is written only
            // when it differs.
            if (!color.IsNone && color.Value != _uiSprite.color)
            {
                _uiSprite.color = color.Value;
            }
        }
    }
}
