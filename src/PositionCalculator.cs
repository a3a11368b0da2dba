/*
 * Copies a provider's position onto this transform at Start, on every frame, and immediately when
 * a provider is assigned.
 */
using UnityEngine;

public class PositionCalculator :MonoBehaviour
{
    ITransformPositionProvider m_positionProvider;

    public ITransformPositionProvider PositionProvider
    {
        set
        {
            m_positionProvider = value;
            UpdatePosition();
        }
    }

    private void Start()
    {
        UpdatePosition();
    }


    private void UpdatePosition()
    {
        if (m_positionProvider != null)
        {
            var pos = m_positionProvider.Position;
            // A null position leaves the transform where it is.
            if (pos != null)
            {
                this.transform.position = pos.Value;
            }

        }
    }

    private void Update()
    {
        UpdatePosition();
    }
 

}
