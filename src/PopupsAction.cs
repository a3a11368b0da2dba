/*
 * Two actions that enqueue a dialog in DialogSystem on start, one for a piece type and one for a
 * title and content object, each with a position provider. Each keeps the returned dialog, and
 * stopping skips it if one was enqueued.
 */
using UnityEngine;

public class NewPiecePopupAction : BaseLevelAction
{
	PieceUtils.EType _piece;
	ITransformPositionProvider _posProvider;
	IDialog _dialog;

	public NewPiecePopupAction(PieceUtils.EType piece, ITransformPositionProvider posProvider)
	{
		_piece = piece;
		_posProvider = posProvider;
	}

	protected sealed override void Start()
	{
		// The dialog is stored so that Stop can skip it.
		_dialog = DialogSystem.EnqueuePiecePopup(_piece, _posProvider);
	}

	protected override void Stop()
	{
		StopImediatly();
	}

	protected override void StopImediatly()
	{
		// Does nothing if Start has not run yet.
		if (_dialog != null)
			_dialog.Skip();
	}

	public override string ToString()
	{
		return string.Format("[Popup:{0}]", _piece);
	}
}

public class NewPopupAction : BaseLevelAction
{
	string titleTextCode;
	GameObject _popupContent;
	ITransformPositionProvider m_posProvider;

	IDialog _dialog;

	public NewPopupAction(string titleTextCode, GameObject popupContent, ITransformPositionProvider posProvider)
	{
		this.titleTextCode = titleTextCode;
		this._popupContent = popupContent;
		m_posProvider = posProvider;
	}

	protected sealed override void Start()
	{
		_dialog = DialogSystem.EnqueuePopup(titleTextCode, _popupContent, m_posProvider);
	}

	protected override void Stop()
	{
		StopImediatly();
	}

	protected override void StopImediatly()
	{
		if (_dialog != null)
			_dialog.Skip();
	}

	public override string ToString()
	{
		// Prints "NULL" when no content object was supplied.
		return string.Format("[Popup:{0},{1}]", titleTextCode, _popupContent != null ? _popupContent.name : "NULL");
	}
}
