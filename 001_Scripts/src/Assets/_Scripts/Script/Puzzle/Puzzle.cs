/*
 * Drives a single colored puzzle piece each frame. It switches the piece's sprite, frames and
 * material by color and state, and animates falls, a scale pulse and blinking. It also runs two
 * timers. White pieces infect their neighbours through the manager on a timer, and a "mutation"
 * countdown turns a piece white. ColorInfection changes the color behind a transition effect and
 * then gives a short window during which white cannot infect the piece again. Update does almost
 * nothing while the manager is inactive.
 */
using UnityEngine;
using System;

namespace draranor {
    [Serializable]
    public class Puzzle : MonoBehaviour {

        /// <summary>
        /// Picks which of three materials UpdateColor applies to the sprite and both frames.
        /// </summary>
        public enum PuzzleState {
            DEFAULT,
            HIDE,
            DRAG,
        }

        #region Property
        public int PuzzleColor {
            get {
                return puzzleColor;
            }
            set {
                puzzleColor = value;
            }
        }

        public PuzzleState State {
            get {
                return state;
            }
            set {
                state = value;
            }
        }

        public Point Position {
            get {
                return pos;
            }
            set {
                pos = value;
            }
        }
        #endregion

        #region [inspector] field
        [SerializeField]
        int puzzleColor = 1;
        [SerializeField]
        PuzzleParameter param;
        [SerializeField]
        public InfectManager effectInfect;
        [SerializeField]
        public SpriteRenderer inFrameRenderer;
        [SerializeField]
        public SpriteRenderer outFrameRenderer;
        #endregion

        #region [Runtime] field
        PuzzleState state = PuzzleState.DEFAULT;
        public SpriteRenderer spRenderer;
        Point pos = new Point(0, 0);

        /// <summary>
        /// Set from outside through FallCount, then turned into a target position by FallStart or
        /// FallSkip.
        /// </summary>
        int fallCount = 0;       // required fall line
        int guideColor = 0;
        bool  isGuide = false;
        float currentEffectTime = 0;
        /// <summary>
        /// Upper limit, in seconds, on how long the main sprite stays hidden during an infection
        /// effect, used in case the effect never reports that it has finished.
        /// </summary>
        float effectTime = 2f;
        public bool isActive = false;
        #endregion

        /// <summary>
        /// Time left in which a white infection is refused. It counts down only while the manager
        /// is active.
        /// </summary>
        float invisibleTime = 0;

        // scale
        bool isScale = false;
        float scaleTime = 0.0f;
        [SerializeField]
        float maxScaleTime;
        [SerializeField]
        AnimationCurve scaleCurve;
        CircleCollider2D circleCol;
        float defaultRadius = 50f;


        #region public
        public void Invisible() {
            invisibleTime = MonoSingleton<PuzzleManager>.instance.InvisibleTime;
        }

        /// <summary>
        /// Returns false only when the piece is in its invisibility window and the incoming color
        /// is white. Otherwise it hides the main sprite and plays the effect from the old color's
        /// sprite to the new one. UpdateColor shows the sprite again when the effect finishes or
        /// after effectTime. The call ends by starting a new invisibility window.
        /// </summary>
        public bool ColorInfection(int color,Vector3 vec) {

            if (invisibleTime > 0) {
                if (color == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE) {
                    return false;
                }
            }

            // Cancels any pending mutation so that UpdateMutation cannot fire on top of this
            // change.
            isMutation = false;

            int from = this.puzzleColor;
            int to = color;
            spRenderer.enabled = false;

            inFrameRenderer.enabled = true;

            effectInfect.gameObject.SetActive(true);
            effectInfect.Init(MonoSingleton<PuzzleManager>.instance.GetSprite(from), MonoSingleton<PuzzleManager>.instance.GetSprite(to), vec, false);
            effectInfect.Infect();


            currentEffectTime = 0;

            this.puzzleColor = color;

            if (this.puzzleColor != MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE) {
                Sound.SE.PlayByOrder(SoundData.SE.fx_shining_w_j_01, Vector3.zero);
            }
            else {
                Sound.SE.PlayByOrder(SoundData.SE.fx_bad_virus_w_a_01, Vector3.zero);
            }

            Invisible();
            return true;
        }


        #endregion


        #region Delegate
        /// <summary>
        /// Uses the same inner-frame rule as UpdateColor, where colors 1, 2 and 4 have no inner
        /// frame. The effect direction points from the piece toward (0, 50, 0). The last Init
        /// argument is true only when the current sprite differs from the target color's sprite.
        /// </summary>
        void OnGameStart() {
            spRenderer.enabled = false;
            outFrameRenderer.enabled = false;
            if (puzzleColor == 1 || puzzleColor == 2 || puzzleColor == 4) {
                inFrameRenderer.enabled = false;
            }
            else {
                inFrameRenderer.enabled = true;
            }

            effectInfect.gameObject.SetActive(true);

            Vector3 pos = new Vector3(0, 50, 0);

            if (spRenderer.sprite.Equals(MonoSingleton<PuzzleManager>.instance.GetSprite(this.puzzleColor)))
                effectInfect.Init(spRenderer.sprite, MonoSingleton<PuzzleManager>.instance.GetSprite(this.puzzleColor), ((pos - transform.position).normalized), false);
            else
                effectInfect.Init(spRenderer.sprite, MonoSingleton<PuzzleManager>.instance.GetSprite(this.puzzleColor), ((pos - transform.position).normalized), true);
        
            effectInfect.Infect();
        }

        /// <summary>
        /// Leaves only the inner frame visible and switches the effect off.
        /// </summary>
        void OnGameOver() {
            spRenderer.enabled = false;
            inFrameRenderer.enabled = true;
            outFrameRenderer.enabled = false;

            effectInfect.gameObject.SetActive(false);
        }
        #endregion

        #region MonoBehaviour
        void Start ()
        {
            param = MonoSingleton<PuzzleManager>.instance.Param;
            spRenderer = this.GetComponent<SpriteRenderer>();
            // Starts the fall target at the spawn position so that a FallSkip with nothing pending
            // stays in place.
            fallTarget = this.gameObject.transform.position;
            circleCol = GetComponent<CircleCollider2D>();
            if (circleCol != null) {
                // Saves the unscaled radius; UpdateScale divides it by the current scale.
                defaultRadius = circleCol.radius;
            }
        }

        void Update () {
            // Runs even while the manager is inactive, so the frame sprite always follows the mix
            // type.
            SetFrameSprite();
            if (!MonoSingleton<PuzzleManager>.instance.IsActive)  return;
            UpdateColor();
            Fall();

            UpdateMutation();

            WhiteInfection();
            UpdateScale();

            if (invisibleTime > 0) {
                invisibleTime -= Time.deltaTime; 
            }
        }

        /// <summary>
        /// While a pulse is active, raises the sorting orders to 5 and 6 so the piece draws above
        /// its neighbours, which rest at 0 and 4. The collider radius is divided by the scale to
        /// keep its world size the same. For example, at a scale of 2 the radius becomes half of
        /// defaultRadius.
        /// </summary>
        public void UpdateScale() {
            if(!isScale) {
                spRenderer.sortingOrder = 0;
                inFrameRenderer.sortingOrder = 4;
                return;
            }
            spRenderer.sortingOrder = 5;
            inFrameRenderer.sortingOrder = 6;
            scaleTime += Time.deltaTime;
            float scale = scaleCurve.Evaluate(scaleTime);
            this.transform.localScale = Vector3.one * scale;
            circleCol.radius = defaultRadius * (1.0f / scale);

            if (scaleTime >= maxScaleTime) ResetScale();
        }

        public void StartScale() {
            ResetScale();
            isScale = true;
        }

        public void ResetScale() {
            isScale = false;
            scaleTime = 0;
            transform.localScale = Vector3.one;
        }


        /// <summary>
        /// In MIXED mode, colors 3, 5 and 6 use the alternate frame, and every other case uses the
        /// default frame.
        /// </summary>
        void SetFrameSprite() {

            if (MonoSingleton<PuzzleManager>.instance.MixType == MixType.MIXED) {
                if (puzzleColor == 3
                || puzzleColor == 5
                || puzzleColor == 6) {
                    inFrameRenderer.sprite = param.anotherFrame;
                    return;
                }
            }

            inFrameRenderer.sprite = param.defaultFrame;
        }

        /// <summary>
        /// Also runs from OnValidate in the editor, where param may still be null. The null guard
        /// covers that case.
        /// </summary>
        public void UpdateColor()
        {
            if (param == null)  return;

            // While the main sprite is hidden, an infection effect is playing. This waits for it
            // to finish or for effectTime to pass, then shows the sprite again.
            if (!spRenderer.enabled) {
                currentEffectTime += Time.deltaTime;
                if (effectInfect.isAllColorChanged() || currentEffectTime > effectTime) {
                    currentEffectTime = 0f;
                    spRenderer.enabled = true;
                    effectInfect.gameObject.SetActive(false);                   
                }
            }

            outFrameRenderer.enabled = false;
            switch (state) {
                case PuzzleState.DEFAULT:
                    spRenderer.sharedMaterial = param.defaultMaterial;
                    inFrameRenderer.sharedMaterial = param.defaultMaterial;
                    outFrameRenderer.sharedMaterial = param.defaultMaterial;
                    break;
                case PuzzleState.HIDE:
                    spRenderer.sharedMaterial = param.hideMaterial;
                    inFrameRenderer.sharedMaterial = param.hideMaterial;
                    outFrameRenderer.sharedMaterial = param.hideMaterial;
                    break;
                case PuzzleState.DRAG:
                    spRenderer.sharedMaterial = param.dragMaterial;
                    inFrameRenderer.sharedMaterial = param.dragMaterial;
                    outFrameRenderer.sharedMaterial = param.dragMaterial;
                    break;
            }         

            // Guide mode changes only the displayed sprite. The frames still follow the real
            // puzzleColor.
            int color = puzzleColor;
            if (isGuide) color = guideColor;

            if (puzzleColor == 1 || puzzleColor == 2 || puzzleColor == 4) {
                inFrameRenderer.enabled = false;
            }
            else {
                inFrameRenderer.enabled = true;
            }

            if (puzzleColor ==  MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE) {
                outFrameRenderer.enabled = true;
            }

            spRenderer.sprite = MonoSingleton<PuzzleManager>.instance.GetSprite (color);

            if (IsGuide)
                spRenderer.sharedMaterial = param.dragMaterial;
            
            // A non-white piece blinks when it is about to be infected and no drag is in progress,
            // or when its mutation has no more than blinkTime left. White pieces never blink.
            if (puzzleColor != MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE) {
                if (MonoSingleton<PuzzleManager>.instance.IsInfectionPrev(this) && !MonoSingleton<PuzzleManager>.instance.IsDrag()) {
                    isBlink = true;
                }
                else if(isMutation && mutationTime <= param.blinkTime) {
                    isBlink = true;
                }
                else {
                    isBlink = false;
                }
            }
            else {
                isBlink = false;
            }

            // Blink runs after the material switch above so that its material wins for this frame.
            if (isBlink)
                Blink();

        }

        bool isFall = false;

        Vector3 fallTarget = Vector3.zero;

        /// <summary>
        /// If a fall is already under way, it is finished first by snapping to the old target.
        /// fallCount is zeroed during that call so FallSkip uses the old target and not the new
        /// count. The new target is then measured from the snapped position. For example, with y =
        /// 300, fallCount = 2 and intervalY = 100, the target y is 100.
        /// </summary>
        public void FallStart() {
            if (fallCount == 0) return;
            if (isFall) {   // 前の落下を終えてから (FallSkip が新しい fallCount を使わないように)
                int count = fallCount;
                fallCount = 0;
                FallSkip();
                fallCount = count;
            }

            fallTarget = this.gameObject.transform.position;
            fallTarget -= (fallCount * new Vector3(0, param.intervalY, 0));
            fallCount = 0;

            isFall = true;
        }

        public void FallReset() {
            isFall = false;
            fallCount = 0;
        }

        /// <summary>
        /// Snaps straight to the end of a fall. If a count is still pending, it first works out the
        /// target from that count, as FallStart would.
        /// </summary>
        public void FallSkip() {
            if (!isFall && fallCount == 0) return;
            if (fallCount != 0) {  // 落下前のポジション
                fallTarget = this.gameObject.transform.position - (fallCount * new Vector3(0, param.intervalY, 0));
            }
            fallCount = 0;
            this.gameObject.transform.position = fallTarget;
            isFall = false;
        }
        /// <summary>
        /// Moves down by fallSpeed units per second. It can pass the target by up to one frame's
        /// step before the next frame snaps it back onto the target.
        /// </summary>
        void Fall(){

            if (!isFall) 
                return;

            if (fallTarget.y < this.gameObject.transform.position.y) {
                this.gameObject.transform.position -= new Vector3(0, 1, 0) * Time.deltaTime * param.fallSpeed;
            }
            else {
                this.gameObject.transform.position = fallTarget;
                isFall = false;
            }
        }

        public int FallCount {
            get { return fallCount; }
            set { fallCount = value; }
        }

        public bool IsGuide {
            get { return isGuide; }
            set {
                isGuide = value;
            }
        }

        public int GuideColor {
            get {
                return guideColor;
            }
            set {
                guideColor = value;
            }
        }


        /// <summary>
        /// Clears mutation, the infection timer and blinking together.
        /// </summary>
        public void InfectionReset() {
            isMutation = false;
            infectionTime = 0.0f;
            isBlink = false;
            blinkCurrentTime = 0;
        }

        public float infectionTime = 0;
        public bool isInfectionPrev = false;
        /// <summary>
        /// Runs only for white pieces. During a drag that is not a long hold, the timer is frozen.
        /// During a long hold it keeps counting, but no infection fires until the drag ends.
        /// isInfectionPrev is cleared every frame and set again when less than blinkTime remains
        /// before FutureInfectionTime.
        /// </summary>
        void WhiteInfection() {
            isInfectionPrev = false;
            if (MonoSingleton<PuzzleManager>.instance.IsDrag() && !MonoSingleton<PuzzleManager>.instance.isLongHold()) return;

            if (puzzleColor != MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE) {
                return;
            }

            isBlink = false;
            infectionTime += Time.deltaTime;
            if (MonoSingleton<PuzzleManager>.instance.FutureInfectionTime - infectionTime < param.blinkTime) {
                isInfectionPrev = true;
            }

            if (MonoSingleton<PuzzleManager>.instance.IsDrag()) return;

            // When the timer passes InfectionTime, the manager is asked to infect from this piece
            // and the timer starts again from zero.
            if (infectionTime > MonoSingleton<PuzzleManager>.instance.InfectionTime) {
                MonoSingleton<PuzzleManager>.instance.Infection(this);
                infectionTime = 0.0f;
            }
        }

        void OnValidate() {
            UpdateColor();
        }

        [SerializeField]
        float visibleTime;
        [SerializeField]
        float disableTime;
        bool isBlink = false;
        float blinkCurrentTime = 0;
        [SerializeField]
        AnimationCurve blinkCurve;
        [SerializeField]
        AnimationCurve outFrameBlinkCurve;

        public bool IsBlink {
            get { return isBlink; }
            set { isBlink = value; }
        }

        /// <summary>
        /// Writes the curve value to every color channel, alpha included, of the shared blink
        /// material. This affects every renderer that uses that material.
        /// </summary>
        public void Blink() {

            blinkCurrentTime += Time.deltaTime;

            float color = blinkCurve.Evaluate(blinkCurrentTime);
            blinkCurve.preWrapMode = WrapMode.Loop;
            blinkCurve.postWrapMode = WrapMode.Loop;
            spRenderer.sharedMaterial = param.blinkMaterial;
            spRenderer.sharedMaterial.color = new Color(color, color, color, color);

            outFrameRenderer.enabled = true;
        }

        bool isMutation = false;
        float mutationTime = 0;
        /// <summary>
        /// Starts a countdown after which this piece turns white. In its last blinkTime seconds,
        /// UpdateColor makes the piece blink.
        /// </summary>
        public void SetMutation(float time) {
            mutationTime = time;
            isMutation = true;
        }

        /// <summary>
        /// Follows the same drag rules as WhiteInfection. The countdown is frozen during a short
        /// drag, and during a long hold it counts but does not fire. When it reaches zero, the
        /// piece is infected with white from below. If the piece is in its invisibility window,
        /// ColorInfection refuses this, but the mutation is cleared anyway.
        /// </summary>
        void UpdateMutation() { // wait phase
            if (!isMutation)  return;

            if (puzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE) {
                isMutation = false;
            }

            if (MonoSingleton<PuzzleManager>.instance.IsDrag() && !MonoSingleton<PuzzleManager>.instance.isLongHold()) return;
            mutationTime -= Time.deltaTime;

            if (MonoSingleton<PuzzleManager>.instance.IsDrag()) return;
            if (mutationTime <= 0) {
                InfectionReset();
                ColorInfection(MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE, Vector3.up);
                isMutation = false;
            }
        }

        public void MutationReset() {
            isMutation = false;
        }

        public bool IsMutation {
            get {
                return isMutation;
            }
        }


        #endregion

    }
}
