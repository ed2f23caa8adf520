// Stand-in for DOTween's DOTweenVisualManager: a component the scene may hold; nothing of it is called.
using UnityEngine;

public class DOTweenVisualManager : MonoBehaviour
{
}
