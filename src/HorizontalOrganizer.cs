/*
 * A component that lines up its active children in a centred row, using the serialized spacing and
 * sort.
 */
using UnityEngine;
using GALLAVEL.Utils.Unity;

public class HorizontalOrganizer : BaseOrganizer
{
    [SerializeField]
    private float _spacing = 0.05f;
    [SerializeField]
    private EOrganizerSort _sort = EOrganizerSort.DIRECT;

    public override void UpdateOrganization()
    {
        Algorithm.HorizontalOrganizer(transform, _spacing, _sort);
    }
}
