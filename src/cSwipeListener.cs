using UnityEngine;

///Class to detect swipes.
public class cSwipeListener : cTouchListener
{
	//-----------------------------------------------------------------------------------------------
	//	Data Members
	//-----------------------------------------------------------------------------------------------
	
	private Vector2 m_TouchBeganPosition;
	
	//Listener data.
	public Vector2 m_LastSwipe;
	
	//-----------------------------------------------------------------------------------------------
	//	Callback functions.
	//-----------------------------------------------------------------------------------------------
	
	/// <summary>
	///Callback executed when touch of appropirate type (this instance) first detected on touchable area.
	/// </summary>
	/// <param name="position"></param>
	public override void TouchBegan(Vector2 position)
	{
		//Run the method inherited from the baseclass to generate callbacks.
		base.TouchBegan(position);
		
		// Both end handlers measure the swipe from this point.
		m_TouchBeganPosition = position;
	}
	
	/// <summary>
	/// Callback executed when touch of appropriate type (this instance) finished.
	/// </summary>
	/// <param name="position"></param>
	public override void TouchEnded(Vector2 position)
	{
		//Set the last swipe direction.
		m_LastSwipe = position - m_TouchBeganPosition;
		
		// m_LastSwipe is set before this call because the base TouchEnded notifies listeners, who
		// then read it. A touch from (100,200) to (160,180) gives (60,-20).
		base.TouchEnded(position);
	}
    
	/// <summary>
	/// Callback executed when a touch of the appropriate type (this instance) ahs been cancelled.
	/// </summary>
	/// <param name="position"></param>
	public override void TouchCancelled(Vector2 position)
	{
		//Set the last swipe direction.
		m_LastSwipe = position - m_TouchBeganPosition;
		
		base.TouchCancelled(position);
		
		// The base TouchCancelled never notifies, so listeners are notified here, even when
		// m_Interactable is false.
		NotifyListeners();
	}
}
