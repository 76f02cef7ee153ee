/*
 * Switches the pause menu between content panels indexed by ePAUSECONTENTS and keeps only the
 * matching menu button active. It can also block or restore clicks on the shown panel while
 * setting opt's dialog flag. ChangeContent sets currentCont, which the two button methods use to
 * find the panel.
 */
namespace draranor
{
    using UnityEngine;

    public class PauseContetsController : MonoBehaviour
    {
        [SerializeField]
        GameObject[] PauseContents = new GameObject[(int)ePAUSECONTENTS.MAX];

        [SerializeField]
        GameObject[] MenuButton = new GameObject[(int)ePAUSECONTENTS.MAX];

        /// <summary>
        /// Starts at the enum's default value, so the first ChangeContent hides that panel if it is
        /// assigned.
        /// </summary>
        ePAUSECONTENTS currentCont;

        public OptionControler opt;

        public void ChangeContent(ePAUSECONTENTS content)
        {
            GameObject CurretContents = PauseContents[(int)currentCont];
            if (CurretContents != null)
            {
                CurretContents.SetActive(false);
            }
            CurretContents = PauseContents[(int)content];
            CurretContents.SetActive(true);
            // SendMessage requires a receiver by default, so each panel needs an Init method or an
            // error is logged.
            CurretContents.SendMessage("Init");
            currentCont = content;
            for (int i = 0; i < (int)ePAUSECONTENTS.MAX; i++)
            {
                if (i == (int)currentCont)
                {
                    MenuButton[i].SetActive(true);
                }
                else
                {
                    MenuButton[i].SetActive(false);
                }
            }
        }

        public void CurrentButtonOff()
        {
            GameObject CurrentContents = PauseContents[(int)currentCont];
            // Collects only colliders on active objects, since GetComponentsInChildren skips
            // inactive ones by default; CurrentButtonOn collects them the same way.
            Collider2D[] buttonColliders = CurrentContents.GetComponentsInChildren<Collider2D>();

            foreach (Collider2D collider in buttonColliders)
            {

                collider.enabled = false;
            }

            opt.IsDispDialog = true;
        }

        public void CurrentButtonOn()
        {
            GameObject CurrentContents = PauseContents[(int)currentCont];
            Collider2D[] buttonColliders = CurrentContents.GetComponentsInChildren<Collider2D>();

            foreach (Collider2D collider in buttonColliders)
            {

                collider.enabled = true;
            }

            opt.IsDispDialog = false;
        }


    }
}
