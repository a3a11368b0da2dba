/*
 * Returns the scene object that shows gold for a piece.
 */
using UnityEngine;

public interface IGoldViewProvider {
    GameObject GetView(IPiece piece);
}
