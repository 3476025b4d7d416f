/*
 * Swaps the sprite on this object's SpriteRenderer by way of a second, linked renderer. Start
 * creates the linked renderer under a shared container and builds one fade tween for each
 * renderer. Update keeps the linked object on top of this one. PlayAnimtion puts the new sprite on
 * the linked renderer and plays both tweens. Once both tweens report completion, FinishAnimation
 * moves the sprite to this renderer and restores the alphas. OnDestroy kills the tweens and
 * removes the linked object.
 */
using Pearl;
using Pearl.Tweens;
using UnityEngine;

namespace LORDEREL
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class AnimationFadeManager : MonoBehaviour
    {
        [SerializeField] private StringSpriteDictionary spritesDictionary;
        /// <summary>
        /// Duration handed to both fade tweens, so the two fades always start and end together.
        /// </summary>
        [SerializeField] private float animationTime = 2f;
        [SerializeField] private FunctionEnum functionEnum = FunctionEnum.CubicInOut;

        private SpriteRenderer _thisRenderer = null;
        private SpriteRenderer _linkedRenderer = null;
        private TweenContainer _thisTween = null;
        private TweenContainer _linkedTween = null;
        private Transform _thisTransform = null;
        private Transform _linkedTransform = null;
        /// <summary>
        /// Completions counted since the last PlayAnimtion; the swap happens at two, one for each
        /// tween.
        /// </summary>
        private int _finishedTweens = 0;
        private bool _isPlaying = false;

        [InspectorButton("Square")]
        public bool setSquare = false;
        [InspectorButton("Circle")]
        public bool setCircle = false;

        // Start is called before the first frame update
        protected void Start()
        {
            _thisRenderer = GetComponent<SpriteRenderer>();
            _thisTransform = transform;

            // All instances share one container found by name; only the first instance that finds
            // none creates it, and OnDestroy never removes it.
            Transform container = GameObjectExtend.Find<Transform>("AnimationFadeContainer");

            if (container == null)
            {
                container = GameObjectExtend.CreateGameObject<Transform>("AnimationFadeContainer");
            }

            _linkedRenderer = GameObjectExtend.CreateGameObjectWithComponent<SpriteRenderer>("linkedRenderer", container, typeof(SpriteRenderer));

            if (_linkedRenderer == null || _thisRenderer == null)
            {
                return;
            }

            _linkedRenderer.ChangeAlpha(0f);
            _linkedTransform = _linkedRenderer.transform;

            // The two tweens differ only in their last argument: 0 here and 1 for the linked
            // renderer, which starts transparent. FinishAnimation later resets the alphas to 1 and
            // 0.
            _thisTween = _thisRenderer.FadeTween(animationTime, false, functionEnum, ChangeModes.SimpleAdd, 0f);
            _linkedTween = _linkedRenderer.FadeTween(animationTime, false, functionEnum, ChangeModes.SimpleAdd, 1f);

            if (_thisTween == null || _linkedTween == null)
            {
                return;
            }

            _thisTween.OnComplete += OnFinishTween;
            _linkedTween.OnComplete += OnFinishTween;
        }

        protected void OnDestroy()
        {
            _thisTween?.Kill();
            _linkedTween?.Kill();

            if (_linkedTransform != null)
            {
                Destroy(_linkedTransform.gameObject);
            }
        }

        // Update is called once per frame
        protected void Update()
        {
            if (_linkedRenderer != null && _thisTransform != null)
            {
                // Using lossyScale as the local scale gives the same world scale only while the
                // container itself has unit scale.
                _linkedTransform.position = _thisTransform.position;
                _linkedTransform.rotation = _thisTransform.rotation;
                _linkedTransform.localScale = _thisTransform.lossyScale;
            }
        }

        public void PlayAnimtion(string key)
        {
            if (_linkedRenderer == null || _linkedTween == null)
            {
                return;
            }

            // A new request during a running fade force-finishes both tweens first. The counter is
            // reset afterwards, so any completions from the old run do not count toward the new
            // one.
            if (_isPlaying)
            {
                _linkedTween.ForceFinish();
                _thisTween.ForceFinish();
            }

            _finishedTweens = 0;

            _isPlaying = true;

            Sprite sprite = spritesDictionary[key];

            _linkedRenderer.sprite = sprite;

            _linkedTween.Play();
            _thisTween.Play();
        }

        private void OnFinishTween(TweenContainer tweenContainer)
        {
            _finishedTweens++;

            if (_finishedTweens >= 2)
            {
                FinishAnimation();
            }
        }

        private void FinishAnimation()
        {
            if (_thisRenderer == null || _linkedRenderer == null)
            {
                return;
            }

            _thisRenderer.sprite = _linkedRenderer.sprite;
            _thisRenderer.ChangeAlpha(1);
            _linkedRenderer.ChangeAlpha(0);

            _isPlaying = false;
        }

        private void Square()
        {
            PlayAnimtion("square");
        }

        private void Circle()
        {
            PlayAnimtion("circle");
        }
    }
}
