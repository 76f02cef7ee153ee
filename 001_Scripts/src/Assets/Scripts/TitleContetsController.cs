/*
 * Switches the title screen between content panels and highlights the menu button of the open one.
 * eTITLECONTENTS.MAX serves as the 'nothing open' value and sizes every array. Choosing the panel
 * that is already open closes it through the close button instead.
 */
namespace draranor
{ 
    using UnityEngine;

    public class TitleContetsController : MonoBehaviour
    {
        [SerializeField]
        GameObject[] TitleContents = new GameObject[(int)eTITLECONTENTS.MAX];

        [SerializeField]
        GameObject[] MenuButton = new GameObject[(int)eTITLECONTENTS.MAX];

        SpriteRenderer[] MenuButtonRenderer = new SpriteRenderer[(int)eTITLECONTENTS.MAX];

        [SerializeField]
        Color DefaultColor;

        [SerializeField]
        GameObject closebutton;

        /// <summary>
        /// MAX means no content is currently selected.
        /// </summary>
        eTITLECONTENTS currentCont = eTITLECONTENTS.MAX;

        // Use this for initialization
        void Start()
        {
            // Caches each menu button's renderer; MenuButton needs MAX entries, each with a
            // SpriteRenderer.
            for (int i = 0; i < (int)eTITLECONTENTS.MAX; i++)
            {
                MenuButtonRenderer[i] = MenuButton[i].GetComponent<SpriteRenderer>();
            }
        }

        public GameObject ChangeContent(eTITLECONTENTS content,GameObject CurrentContents)
        {
            // Selecting the open content again clears the selection and taps the close button, and
            // returns that content's object.
            if (content == currentCont)
            {
                currentCont = eTITLECONTENTS.MAX;
                closebutton.SendMessage("OnTap");
                return TitleContents[(int)content];
            }
            if (CurrentContents != null)
            {
                // The previous panel is hidden before the new one is shown, and Init is sent to
                // the new panel each time it opens.
                CurrentContents.SetActive(false);
            }
            CurrentContents = TitleContents[(int)content];
            CurrentContents.SetActive(true);
            CurrentContents.SendMessage("Init");
            currentCont = content;
            // The selected button turns white and the rest take DefaultColor;
            // GUI_Button.defaultColor is set too, so the button keeps this tint as its resting
            // colour.
            for (int i = 0; i < (int)eTITLECONTENTS.MAX; i++)
            {
                if (i == (int)currentCont)
                {
                    MenuButtonRenderer[i].color = Color.white;
                    MenuButtonRenderer[i].gameObject.GetComponent<GUI_Button>().defaultColor = Color.white;
                }
                else
                {
                    MenuButtonRenderer[i].color = DefaultColor;
                    MenuButtonRenderer[i].gameObject.GetComponent<GUI_Button>().defaultColor = DefaultColor;
                }
            }

            return CurrentContents;
        }

        public void ReturnButtonColor()
        {
            // Only the renderers are whitened; GUI_Button.defaultColor keeps whatever
            // ChangeContent last set.
            foreach (SpriteRenderer rend in MenuButtonRenderer)
            {
                rend.color = Color.white;
                currentCont = eTITLECONTENTS.MAX;

            }
        }

    }
}
