using UnityEngine;
using ElneRex.EasyEvent;

/// <summary>
/// Reciever in the class hierarchy.
/// </summary>
public class cTouchListener : cBaseListener, ITouchListener
{
	//State flags.
	public bool		m_Interactable	= true;
	
	//Animator variables.
	protected Animator	m_Animator		= null;
	/// <summary>
	/// These are names of Animator trigger parameters and must match the controller.
	/// </summary>
	public string	m_NormalTrigger		= null;
	public string	m_PressedTrigger	= null;
	public string	m_DisabledTrigger	= null;
	
	//Misc.
	protected bool	m_EnableDirty		= false;
	
	//Interactable methods.
	public void SetInteractable(bool state)
	{
		// The trigger fires only on an actual change, so setting the same state again does not
		// replay the animation.
		if(m_Interactable != state)
			SetTrigger(state ? m_NormalTrigger : m_DisabledTrigger);
		
		m_Interactable = state;
	}
	
	protected void Update()
	{
		// OnEnable only raises this flag, and the normal trigger fires on the next Update, even
		// when the control is not interactable.
		if(m_EnableDirty)
		{
			SetTrigger(m_NormalTrigger);
			
			m_EnableDirty = false;
		}
	}
	
	protected void SetTrigger(string trigger)
	{
		// With no Animator on this object, every trigger request is skipped.
		if(m_Animator == null)
			return;
		
		m_Animator.SetTrigger(trigger);
	}
	
	public void OnEnable()
	{
		
		//Get the animator
		if(m_Animator == null)
		{
			// The Animator is fetched once and reused on later enables.
			m_Animator = GetComponent<Animator>();
		}
		
		//Call this on next update.
		m_EnableDirty = true;
	}
	
	//-----------------------------------------------------------------------------------------------
	//	Callback functions.
	//-----------------------------------------------------------------------------------------------
	
	/// <summary>
	/// Callback executes as touch first detected on descendant class colider.
	/// </summary>
	/// <param name="position"></param>
	public virtual void TouchBegan(Vector2 position)
	{
		// Touches are still routed to a non-interactable control, but it ignores them here.
		if(!m_Interactable) return;
		
		SetTrigger(m_PressedTrigger);
	}

	
	/// <summary>
	/// Callback executed as touch exits touchable area for this instance.
	/// </summary>
	/// <param name="position"></param>
	public void TouchMovedOut(Vector2 position)
	{
		if(!m_Interactable) return;
		
		SetTrigger(m_NormalTrigger);
	}
	
	/// <summary>
	/// Callback executed as touch enter the triggered control.
	/// </summary>
	/// <param name="position"></param>
	public void TouchMovedIn(Vector2 position)
	{
		if(!m_Interactable) return;
		
		SetTrigger(m_PressedTrigger);
	}
	
	/// <summary>
	/// Called as a touch moves over this control, correct touch type.
	/// </summary>
	/// <param name="position"></param>
	public void TouchMovedUpdate(Vector2 position)
	{
		
	}
	
	/// <summary>
	/// Callback executed when a touch is complete.
	/// </summary>
	/// <param name="position"></param>
	public virtual void TouchEnded(Vector2 position)
	{
		// A non-interactable control never notifies listeners when a touch ends.
		if(!m_Interactable) return;
		
		//Redraw
		SetTrigger(m_NormalTrigger);
		
		//Notify listeners.
		NotifyListeners();
	}

	/// <summary>
	/// Callback executed when a touch of the appropriate type (this instance) has been cancelled.
	/// </summary>
	/// <param name="position"></param>
	public virtual void TouchCancelled(Vector2 position)
	{
		if(!m_Interactable) return;
		
		//Redraw
		SetTrigger(m_NormalTrigger);
	}
}
