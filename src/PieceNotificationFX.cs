/*
 * Serializable text code. Play queues it as a text message on a piece view's notification queue
 * and ignores a null view.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;


[System.Serializable]
public class PieceNotificationFX
{
	[SerializeField]
	string m_textCode;
	
	public PieceNotificationFX()
	{}
	
	public PieceNotificationFX(string textCode)
	{
		m_textCode = textCode;
	}
	
	public void Play(PieceView piece)
	{
		if (piece != null)
			piece.NotificationQueue.EnqueueTextMessage(m_textCode);
	}
}
