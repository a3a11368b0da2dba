/*
 * Waits until no dialog is active and the board is not blocked, then calls Vanish on every
 * ambassador piece of the current match board. It then destroys itself, so the sweep runs only
 * once.
 */
using UnityEngine;

public class VanishAmbassadorAfterDialog : MonoBehaviour {
    
	// Update is called once per frame
	void Update () {
        if (DialogSystem.IsActive) {
            return;
        }
        if (CBoard.IsBlocked()) {
            return;
        }
        var board = Guaranteed<CBoard>.Instance;
        var logicBoard = board.CurrentMatch.Board;
        foreach (var piece in logicBoard) {
            var ambassador = piece as LogicAmbassadorPiece;
            if (ambassador != null) {
                ambassador.Vanish();
            }
        }
        Destroy(gameObject);
    }
}
