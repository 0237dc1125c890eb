// Stand-in for the FPS kit that the game is built on (FPSPlayer, AI, WaveManagerP): a plain replacement
// with only what the controller, the example and the tests call. Not the kit's code.
using UnityEngine;

/// <summary>
/// The player's controller: PauseToggle gives control back (true) or takes it away (false)
/// </summary>
public class FPSPlayer : MonoBehaviour
{
    public bool HasControl { get; private set; } = true;

    public void PauseToggle(bool resume)
    {
        HasControl = resume;
    }
}

/// <summary>
/// An enemy's brain: huntPlayer sets it after the player
/// </summary>
public class AI : MonoBehaviour
{
    public bool huntPlayer;
}

/// <summary>
/// Survival waves: each wave has EnemiesPerWave enemies; the next starts when none is left
/// </summary>
public class WaveManagerP : MonoBehaviour
{
    public int EnemiesPerWave = 3;
    public int Wave = 1;
    public int EnemiesLeft = 3;

    public void EnemyDead()
    {
        EnemiesLeft--;
        if (EnemiesLeft == 0)
        {
            Wave++;
            EnemiesLeft = EnemiesPerWave;
            Debug.Log("Wave " + Wave + " starts");
        }
    }
}
