/*
 * Adds nothing to SlotStatusView; poison cloud views take all their behaviour from it.
 */
using UnityEngine;

public class PoisonCloudView : SlotStatusView
{
}
