// Stand-in for the UI animation asset (GUIAnimSystem, GEAnim): nothing is animated.
using UnityEngine;

public class GUIAnimSystem : MonoBehaviour
{
    public static GUIAnimSystem Instance;
    public bool m_AutoAnimation = true;

    void Awake()
    {
        Instance = this;
    }

    public void MoveIn(Transform trans, bool isRecursive) { }

    public void MoveOut(Transform trans, bool isRecursive) { }
}

public class GEAnim : MonoBehaviour { }
