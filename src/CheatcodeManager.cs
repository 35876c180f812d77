/*
 * Each frame, while Godmode.AmIGod() returns true, releasing keyCodeWin or keyCodeLose (W and L by
 * default) switches GameplayManager to the Win or Lose state.
 */
using CyneVik.Utils;
using UnityEngine;

public class CheatcodeManager : Singleton<CheatcodeManager>
{
    public KeyCode keyCodeWin = KeyCode.W;
    public KeyCode keyCodeLose = KeyCode.L;


    void Update()
    {
        if (Godmode.AmIGod())
        {
            // GetKeyUp is true only on the frame the key is released, so holding the key triggers
            // one state change.
            if (Input.GetKeyUp(keyCodeWin))
            {
                GameplayManager.Instance.ChangeState(GameState.Win);
            }

            if (Input.GetKeyUp(keyCodeLose))
            {
                GameplayManager.Instance.ChangeState(GameState.Lose);
            }
        }
    }
}
