/*
 * On Awake, looks for another object with this object's name and destroys either that other object
 * or this one, depending on DestorySelf.
 */
namespace draranor
{
    using UnityEngine;

    public class CheckDuplicationSelf : MonoBehaviour
    {
        public static float DefaultCameraSize = 10.0f;
        public bool DestorySelf = false;

        void Awake()
        {
            GameObject obj = GameObject.Find(this.name);
            if (obj == gameObject)  // 自分が見つかったら、同じ名前の他のものを探す
            {
                foreach (Transform t in FindObjectsOfType<Transform>())
                {
                    if (t.name == name && t != transform) obj = t.gameObject;
                }
            }
            // If no other object carries the name, obj still points at this object and nothing is
            // destroyed; with several duplicates, the last one found wins.
            if (obj != gameObject)
            {
                if (DestorySelf)
                {
                    Destroy(gameObject);
                }
                else
                {
                    Destroy(obj);
                }
            }
        }
    }
}
