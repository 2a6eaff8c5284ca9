using UnityEngine;

public class PVPTileSelector : MonoBehaviour
{
    public Animator m_Animator;

    private void Start()
    {
        // Stopping before starting restarts playback from the beginning when the selector appears.
        m_Animator.StopPlayback();
        m_Animator.StartPlayback();
    }
}
