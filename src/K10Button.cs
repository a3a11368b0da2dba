using UnityEngine;

/// <summary>
/// Provides game specific customization for basic button behaviors,
/// and provides event mechanisms for individual buttons.
/// In Unity GUI, to use, add K10Button to a collider enabled game object,
/// and set the event target and method name on this component.
/// </summary>
public class K10Button : MonoBehaviour
{
	/// <summary>
	/// If needed, event registering.
	/// </summary>
	public IEventRegister OnClickEvent
	{
		get { return _onClick; }
	}

	/// <summary>
	/// If needed, event registering.
	/// </summary>
	public IEventRegister OnMouseOverEvent
	{
		get { return _onMouseOver; }
	}

	/// <summary>
	/// If needed, event registering.
	/// </summary>
	public IEventRegister OnMouseOutEvent
	{
		get { return _onMouseOut; }
	}

	/// <summary>
	/// If needed, event registering.
	/// </summary>
	public IEventRegister OnPressEvent
	{
		get { return _onPress; }
	}

	/// <summary>
	/// If needed, event registering.
	/// </summary>
	public IEventRegister OnReleaseEvent
	{
		get { return _onRelease; }
	}

	/// <summary>
	/// If needed, event registering.
	/// </summary>
	public IEventRegister OnDoubleClickEvent
	{
		get { return _onDoubleClick; }
	}

	[SerializeField]
	private UnityEngine.Events.UnityEvent _clickEvent;

	private bool mStarted = false;

	private bool mHighlighted = false;

	private bool Enabled
	{
		get { return enabled && gameObject.activeInHierarchy; }
	}

	private CEventSlot _onClick = new CEventSlot();

	private CEventSlot _onMouseOver = new CEventSlot();
	private CEventSlot _onMouseOut = new CEventSlot();

	private CEventSlot _onPress = new CEventSlot();

	private CEventSlot _onRelease = new CEventSlot();

	private CEventSlot _onDoubleClick = new CEventSlot();


	void Awake()
	{

		_onClick.Register(() =>
		{
			_clickEvent.Invoke();
		});
	}


	void Start()
	{
		mStarted = true;
	}

	void OnEnable()
	{
		if (mStarted && mHighlighted)
		{
			this.OnHover(UICamera.IsHighlighted(gameObject));
		}

		SetAnimatorState(true);
	}

	void OnDisable()
	{
		if (mStarted && mHighlighted)
		{
			_onMouseOut.Trigger();
		}

		SetAnimatorState(false);
	}

	private void SetAnimatorState(bool state)
	{
		var animator = GetComponent<Animator>();
		if (animator != null)
		{
			animator.SetBool("IsActive", state);
		}
	}

	void OnHover(bool isOver)
	{
		if (Enabled)
		{
			if (isOver)
				_onMouseOver.Trigger();
			else
				_onMouseOut.Trigger();
			mHighlighted = isOver;
		}
	}

	void OnPress(bool isPressed)
	{
		if (Enabled)
		{
			if (isPressed)
				_onPress.Trigger();
			else
				_onRelease.Trigger();
		}
	}

	void OnClick()
	{
		if (Enabled)
		{
			_onClick.Trigger();
		}
	}

	private void OnDoubleClick()
	{
		if (Enabled)
		{
			_onDoubleClick.Trigger();
		}
	}
}
