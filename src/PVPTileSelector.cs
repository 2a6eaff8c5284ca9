using UnityEngine;

public class PVPTileSelector : MonoBehaviour
{
    public Animator m_Animator;

    private void Start()
    {
        // Entering and then leaving playback mode leaves the animator in normal mode, so its
        // animation runs from the beginning when the selector appears.
        m_Animator.StartPlayback();
        m_Animator.StopPlayback();
    }
}
