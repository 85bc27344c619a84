// Stand-in for NGUI's UIRoot: the top of an interface tree.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
