/*
 * Returns the scene object used to show a chest with a given id.
 */
using UnityEngine;

public interface IChestViewProvider {
    GameObject GetChestView(int id);
}
