/*
 * Drives the options page from the settings stored in GameManager. It tints the BGM and SE on/off
 * buttons, enables taps only on the choice that is not already active, and moves a marker onto the
 * colour/mix button that matches the stored settings. Init repaints the page and resets the
 * credits position. Update repaints it every frame unless a dialog is flagged as shown. The
 * setters store the new value and then rerun Init, so the page shows the change at once.
 */
namespace draranor
{ 
    using UnityEngine;

    public class OptionControler : PageController
    {
        /// <summary>
        /// Tint for the button that matches the current setting; OffColor goes on its partner.
        /// </summary>
        [SerializeField]
        Color OnColor;

        [SerializeField]
        Color OffColor;

        /// <summary>
        /// Each setting has an On and an Off button. The one matching the current state is tinted
        /// OnColor and has its collider disabled, so only the other button can be tapped.
        /// </summary>
        [SerializeField]
        GameObject Btn_BGM_On = null;

        [SerializeField]
        GameObject Btn_BGM_Off = null;

        [SerializeField]
        GameObject Btn_SE_On = null;

        [SerializeField]
        GameObject Btn_SE_Off = null;

        [SerializeField]
        GameObject Btn_MixColor = null;

        [SerializeField]
        GameObject Btn_GradationColor = null;

        [SerializeField]
        GameObject Btn_MixLight = null;

        [SerializeField]
        GameObject Btn_GradationLight = null;

        /// <summary>
        /// Marker placed over whichever of the four colour/mix buttons matches the stored
        /// combination.
        /// </summary>
        [SerializeField]
        GameObject SelectFlip;

        [SerializeField]
        sub_CreditController creditObj;

        /// <summary>
        /// While true, Update skips the per-frame repaint of the buttons and the marker.
        /// </summary>
        public bool IsDispDialog;


        void Update()
        {
            if (!IsDispDialog)
            {
                setOptionButton();
            }
        }

        /// <summary>
        /// The base Init runs first, then the page is painted from the stored settings.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            bool bgm = GameManager.instance.GetBGMSettings();
            bool se = GameManager.instance.GetSESettings();
            MixType mix = GameManager.instance.GetMixType();
            ColorType color = GameManager.instance.GetColorType();

            // Example: with BGM on, Btn_BGM_On gets OnColor and cannot be tapped, while
            // Btn_BGM_Off gets OffColor and stays tappable to turn BGM off.
            if (bgm)
            {
                Btn_BGM_On.GetComponent<SpriteRenderer>().color = OnColor;
                Btn_BGM_Off.GetComponent<SpriteRenderer>().color = OffColor;
                Btn_BGM_On.GetComponent<Collider2D>().enabled = false;
                Btn_BGM_Off.GetComponent<Collider2D>().enabled = true;
            }
            else
            {
                Btn_BGM_On.GetComponent<SpriteRenderer>().color = OffColor;
                Btn_BGM_Off.GetComponent<SpriteRenderer>().color = OnColor;
                Btn_BGM_Off.GetComponent<Collider2D>().enabled = false;
                Btn_BGM_On.GetComponent<Collider2D>().enabled = true;
            }

            if (se)
            {
                Btn_SE_On.GetComponent<SpriteRenderer>().color = OnColor;
                Btn_SE_Off.GetComponent<SpriteRenderer>().color = OffColor;
                Btn_SE_On.GetComponent<Collider2D>().enabled = false;
                Btn_SE_Off.GetComponent<Collider2D>().enabled = true;
            }
            else
            {
                Btn_SE_On.GetComponent<SpriteRenderer>().color = OffColor;
                Btn_SE_Off.GetComponent<SpriteRenderer>().color = OnColor;
                Btn_SE_Off.GetComponent<Collider2D>().enabled = false;
                Btn_SE_On.GetComponent<Collider2D>().enabled = true;
            }

            // These are four separate checks. If the stored pair matches none of them, SelectFlip
            // stays wherever it was.
            if (mix == MixType.MIXED && color == ColorType.COLOR)
            {
                SelectFlip.transform.position = Btn_MixColor.transform.position;
            }

            if (mix == MixType.GRADATION && color == ColorType.COLOR)
            {
                SelectFlip.transform.position = Btn_GradationColor.transform.position;
            }

            if (mix == MixType.MIXED && color == ColorType.LIGHT)
            {
                SelectFlip.transform.position = Btn_MixLight.transform.position;
            }

            if (mix == MixType.GRADATION && color == ColorType.LIGHT)
            {
                SelectFlip.transform.position = Btn_GradationLight.transform.position;
            }

            // The credits are reset only here, not in the per-frame repaint, so they go back to
            // their start each time the page is initialised or a sound setting changes.
            creditObj.ResetCreditPosition();

        }

        /// <summary>
        /// Init is rerun after saving, so the buttons reflect the new value straight away; this
        /// also resets the credits.
        /// </summary>
        public void SetBGMEnable(bool enable)
        {
            GameManager.instance.SetBGMSettings(enable);
            Init();
        }

        public void SetSEEnable(bool enable)
        {
            GameManager.instance.SetSESettings(enable);
            Init();
        }

        /// <summary>
        /// PageUP and PageDown only forward to the base page controller.
        /// </summary>
        public override void PageUP()
        {
            base.PageUP();
        }

        public override void PageDown()
        {
            base.PageDown();
        }

        /// <summary>
        /// Per-frame repaint so that settings changed elsewhere show up. It does the same painting
        /// as Init but without base.Init or the credits reset.
        /// </summary>
        void setOptionButton()
        {
            bool bgm = GameManager.instance.GetBGMSettings();
            bool se = GameManager.instance.GetSESettings();
            MixType mix = GameManager.instance.GetMixType();
            ColorType color = GameManager.instance.GetColorType();
           
            if (bgm)
            {
                Btn_BGM_On.GetComponent<SpriteRenderer>().color = OnColor;
                Btn_BGM_Off.GetComponent<SpriteRenderer>().color = OffColor;
                Btn_BGM_On.GetComponent<Collider2D>().enabled = false;
                Btn_BGM_Off.GetComponent<Collider2D>().enabled = true;
            }
            else
            {
                Btn_BGM_On.GetComponent<SpriteRenderer>().color = OffColor;
                Btn_BGM_Off.GetComponent<SpriteRenderer>().color = OnColor;
                Btn_BGM_Off.GetComponent<Collider2D>().enabled = false;
                Btn_BGM_On.GetComponent<Collider2D>().enabled = true;
            }

            if (se)
            {
                Btn_SE_On.GetComponent<SpriteRenderer>().color = OnColor;
                Btn_SE_Off.GetComponent<SpriteRenderer>().color = OffColor;
                Btn_SE_On.GetComponent<Collider2D>().enabled = false;
                Btn_SE_Off.GetComponent<Collider2D>().enabled = true;
            }
            else
            {
                Btn_SE_On.GetComponent<SpriteRenderer>().color = OffColor;
                Btn_SE_Off.GetComponent<SpriteRenderer>().color = OnColor;
                Btn_SE_Off.GetComponent<Collider2D>().enabled = false;
                Btn_SE_On.GetComponent<Collider2D>().enabled = true;
            }

            if (mix == MixType.MIXED && color == ColorType.COLOR)
            {
                SelectFlip.transform.position = Btn_MixColor.transform.position;
            }

            if (mix == MixType.GRADATION && color == ColorType.COLOR)
            {
                SelectFlip.transform.position = Btn_GradationColor.transform.position;
            }

            if (mix == MixType.MIXED && color == ColorType.LIGHT)
            {
                SelectFlip.transform.position = Btn_MixLight.transform.position;
            }

            if (mix == MixType.GRADATION && color == ColorType.LIGHT)
            {
                SelectFlip.transform.position = Btn_GradationLight.transform.position;
            }

        }
    }
}
