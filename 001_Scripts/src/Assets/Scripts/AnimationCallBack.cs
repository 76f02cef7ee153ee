/*
 * Relays AnimStart and AnimEnd, which Unity can call by name such as from animation events, to a
 * target object by sending it the configured method name; Start falls back to the parent when no
 * target is set.
 */
namespace draranor
{
    using UnityEngine;

    public class AnimationCallBack : MonoBehaviour
    {
        [SerializeField]
        GameObject CallTarget;

        [SerializeField]
        string endMessage;

        [SerializeField]
        string startMessage;

        // Use this for initialization
        void Start()
        {
            if (CallTarget == null)
            {
                CallTarget = transform.parent.gameObject;
            }
        }

        void AnimEnd()
        {
            CallTarget.SendMessage(endMessage);
        }

        void AnimStart()
        {
            CallTarget.SendMessage(startMessage);
        }
    }
}
