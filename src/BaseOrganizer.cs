/*
 * Base type for components that rearrange content when UpdateOrganization is called.
 */
using UnityEngine;

public abstract class BaseOrganizer : MonoBehaviour {
    #region Public Methods

    public abstract void UpdateOrganization();

    #endregion
}
