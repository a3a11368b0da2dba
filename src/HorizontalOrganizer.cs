/*
 * Organizer that lines up the active children of its object in a centred row, as wide as their
 * renderers and _spacing apart, in child order or reversed.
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
