/*
 * Copies DialogService.m_dialogs into an inspector text area every frame, one dialog per line.
 */
using UnityEngine;

public class DialogDebug : MonoBehaviour
{
	[SerializeField][TextArea(10, 50)] string _msg;

	void Start ()
	{
	    
	}
	

	void Update () {
	    _msg = string.Join("\n", DialogService.m_dialogs.ConvertAll(d => d.ToString() ).ToArray());
	}
}
