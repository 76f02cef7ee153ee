/*
 * An empty Unity component: attaching it adds no behaviour.
 */
using UnityEngine;

namespace submit
{
	public class DebugWindow : MonoBehaviour
	{
	}
}
