/*
 * Gives each subclass T a static instance property that finds the scene's T on first access and
 * caches it. Because Unity's == null is true for destroyed objects, it searches again after the
 * cached one is destroyed.
 */
namespace draranor
{
    using UnityEngine;

    /// <summary>
    /// シーンに一つだけあるマネージャの基底クラス
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T mInstance;

        /// <summary>
        /// シーンにあるT(初めて聞かれた時と、破棄された後に探し直す)
        /// </summary>
        public static T instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = FindObjectOfType<T>();
                }
                return mInstance;
            }
        }
    }
}
