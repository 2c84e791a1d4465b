/*
 * Shows two "ready" particle effects on the players whenever a line could be formed: no line is
 * active, no player is dead, and PlayerController.instance.distance is at most maxLineLength. In
 * that case both effects are moved onto the players and played each frame; otherwise both are
 * stopped. Only the first two entries of ready are used, and both must be set.
 */
using UnityEngine;

public class LineReady : MonoBehaviour
{
    [Tooltip("If players are near enough to each other")]
    public ParticleSystem[] ready;

    // Update is called once per frame
    void Update()
    {
        Ready();
    }

    private void Ready()
    {
        if (PlayerController.instance.formLine || PlayerController.instance.playerDead == true)
        {
            PlayParticle(false);
        }
        else if (PlayerController.instance.distance <= PlayerController.instance.maxLineLength)
        {
            MoveParticle();
            PlayParticle(true);
        }
        else
        {
            PlayParticle(false);
        }
    }

    private void MoveParticle()
    {
        ready[0].gameObject.transform.position = PlayerController.instance.player[0].transform.position;
        ready[1].gameObject.transform.position = PlayerController.instance.player[1].transform.position;
    }

    private void PlayParticle(bool play)
    {
        if (play)
        {
            ready[0].Play();
            ready[1].Play();
        }
        else
        {
            ready[0].Stop();
            ready[1].Stop();
        }
    }
}
