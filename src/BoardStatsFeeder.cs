/*
 * Mirrors the current match board's stats string onto the attached text mesh, polled every frame.
 */
using UnityEngine;

public class BoardStatsFeeder : MonoBehaviour
{
	private tk2dTextMesh m_cachedTextMesh;

	private void Start( )
	{
		m_cachedTextMesh = GetComponent<tk2dTextMesh>();
	}

	private string _last = string.Empty;
	
	private void Update()
	{
		ILogicBoardStats stats = Guaranteed<CBoard>.Instance.CurrentMatch.Board.Stats;
		if(m_cachedTextMesh != null)
		{
			string now = stats.ToString();
			// Text assignment and Commit are skipped while the string is unchanged.
			if(now != _last)
			{
				_last = now;
				m_cachedTextMesh.text = stats.ToString();
				m_cachedTextMesh.Commit();
			}
		}
	}
}
