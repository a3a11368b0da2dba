/*
 * IsPlaying is true only when the flowchart and its selectedBlock both exist and that block is
 * executing.
 */
using UnityEngine;
using Fungus;

public static class FungusUtils
{
	public static bool IsPlaying(Flowchart flowchart)
	{
		return flowchart != null && flowchart.selectedBlock != null && flowchart.selectedBlock.IsExecuting();
	}
}
