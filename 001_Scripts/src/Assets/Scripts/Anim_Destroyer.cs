/*
 * When AnimDestroy runs, destroys this GameObject, or its parent instead when DestroyParent is
 * set, in which case a parent must exist.
 */
namespace draranor
{
    using UnityEngine;

    public class Anim_Destroyer : MonoBehaviour
    {
        public bool DestroyParent;

        void AnimDestroy()
        {
            if (DestroyParent)
            {
                Destroy(transform.parent.gameObject);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }


    }
}
