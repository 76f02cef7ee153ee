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
