/*
 * Sets the sprites on every help page to match the current colour and mix settings, then hands
 * over to the base page controller. The settings pair is turned into one enum index, and each
 * SpriteSwitcher found on the pages is switched to that index.
 */
namespace draranor
{
    using UnityEngine;

    public class HelpController : PageController
    {

        [SerializeField]
        GameObject pageObject;

        /// <summary>
        /// Each value is the sprite index passed to SwitchSprite, so the order here must match the
        /// sprites on each switcher.
        /// </summary>
        enum ePUZZLECOLORSETTINGS
        {
            MIX_LIGHT=0,
            GRADATION_LIGHT=1,
            MIX_COLOR=2,
            GRADATION_COLOR=3,
        }

        ePUZZLECOLORSETTINGS settings;

        SpriteSwitcher[] helpHexs;


        void Start()
        {
            Init();            
        }

        protected override void Init()
        {
            GetSettings();
            for (int i = 0; i < pageObject.transform.childCount; i++)
            {
                // A page is briefly activated because GetComponentsInChildren skips inactive
                // objects by default, so its switchers could not be found otherwise. The page is
                // hidden again before the next one is handled.
                GameObject go = pageObject.transform.GetChild(i).gameObject;
                go.SetActive(true);
                helpHexs = GetComponentsInChildren<SpriteSwitcher>();

                foreach (SpriteSwitcher sprite in helpHexs)
                {                    
                    sprite.SwitchSprite((int)settings);
                }
                go.SetActive(false);
            }
            // The base Init runs only after every page has been switched and hidden again.
            base.Init();
        }

        /// <summary>
        /// If the pair matches no branch, settings keeps its earlier value, which is MIX_LIGHT (0)
        /// on the first call.
        /// </summary>
        void GetSettings()
        {
            ColorType color = GameManager.instance.GetColorType();
            MixType mix = GameManager.instance.GetMixType();
            
            if (color == ColorType.LIGHT && mix == MixType.MIXED)
            {
                settings = ePUZZLECOLORSETTINGS.MIX_LIGHT;
            }
            else if (color == ColorType.LIGHT && mix == MixType.GRADATION)
            {
                settings = ePUZZLECOLORSETTINGS.GRADATION_LIGHT;
            }
            else if (color == ColorType.COLOR && mix == MixType.MIXED)
            {
                settings = ePUZZLECOLORSETTINGS.MIX_COLOR;
            }
            else if (color == ColorType.COLOR && mix == MixType.GRADATION)
            {
                settings = ePUZZLECOLORSETTINGS.GRADATION_COLOR;
            }

        }
        
    }
}
