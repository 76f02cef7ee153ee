namespace draranor
{ 
    using UnityEngine;

    /// <summary>
    /// Holds a panel's on and off button objects, set in the Inspector.
    /// </summary>
    public class PanelController : MonoBehaviour
    {
        public GameObject[] OnButtons;
        public GameObject[] OffButtons;

        SpriteRenderer[] OnButtonRend;
        SpriteRenderer[] OffButtonRend;

        // Use this for initialization
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
