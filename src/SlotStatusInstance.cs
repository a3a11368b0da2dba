/*
 * Pairs a slot status with a duration. Position reads through to the status, and ToString prints
 * both as [status,duration].
 */
using UnityEngine;


public class SlotStatusInstance:ISlotStatusInstance
{
	public SlotStatusInstance(ISlotStatus status, IDuration duration)
	{
		Status = status;
		Duration = duration;
	}

	public PiecePosition Position
	{
		get { return Status.Position; }
	}

	public ISlotStatus Status
	{
		get;
		private set;
	}

	public IDuration Duration
	{
		get;
		private set;
	}
	public override string ToString()
	{
		return string.Format("[{0},{1}]", Status.ToString(), Duration);
	}
}
