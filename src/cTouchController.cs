using UnityEngine;
using System.Collections.Generic;

using ElneRex.EasyEvent;

///Class to control the touchListener objects in the scene, detetcting more nteresting callbacks and generating callbacks on the listener interface.
public class cTouchController : cBaseListener
{
	//-----------------------------------------------------------------------------------------------
	//	State flags.
	//-----------------------------------------------------------------------------------------------
	
	private Ray m_DebugRay = new Ray();
	
	//-----------------------------------------------------------------------------------------------
	//	Local class definitions
	//-----------------------------------------------------------------------------------------------
	private class TouchObject
	{
		public ITouchListener m_Target = null;
		public bool m_Hover = false;
	}
	
	//-----------------------------------------------------------------------------------------------
	//	Data Members
	//-----------------------------------------------------------------------------------------------
	private Dictionary<int, TouchObject> m_Objects = new Dictionary<int, TouchObject>();
	
	//-----------------------------------------------------------------------------------------------
	//	Functioanlity.
	//-----------------------------------------------------------------------------------------------
	
	///Update function
	void Update()
	{
		//Check for active touches.
		for(int i = 0; i < Input.touches.Length; i++)
		{
			// fingerId is the key, so each finger keeps its own target from Began until Ended or
			// Canceled.
			ManageTouch(Input.touches[i].fingerId, Input.touches[i].phase, Input.touches[i].position);
		}
	}
	
	///Manage a touch identified by InstanceID and with attributes phase, position.
	private void ManageTouch(int index, TouchPhase phase, Vector2 position)
	{
		switch(phase)
		{
			case TouchPhase.Began:
                ManageTouchBegan(index, position);
                break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				ManageTouchEnded(index, position);
				// This runs for every ended or cancelled touch, including touches that hit no
				// listener.
				NotifyListeners();
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				// Stationary takes the same path as Moved, so hover is rechecked every frame the
				// finger is down.
				ManageTouchMoved(index, position);
				break;
		}
	}
	
	///Movement function
	private void ManageTouchMoved(int index, Vector2 position)
	{
		//Ignore orphan ends.
		if(!m_Objects.ContainsKey(index) || m_Objects[index].m_Target == null)
		{
			// This skips touches whose Began was never seen and touches that began over no
			// listener.
			return;
		}
		
		//If the object in the scene is the same as the target:
		if(RaycastObject(position) == m_Objects[index].m_Target)
		{
			//If hover is off:
			if(m_Objects[index].m_Hover == false)
			{
				//set the hover state.
				m_Objects[index].m_Hover = true;
				
				//Manage touch entering hit area.
				m_Objects[index].m_Target.TouchMovedIn(position);
			}
			else
			{
				m_Objects[index].m_Target.TouchMovedUpdate(position);
			}
		}
		else
		{
			//It isnt, if the hover state is true, it needs to go false.
			if(m_Objects[index].m_Hover == true)
			{
				//Clear the hover state.
				m_Objects[index].m_Hover = false;
			
				//Manage exit event.
				m_Objects[index].m_Target.TouchMovedOut(position);
			}
			else
			{
				// The update still goes to the target while the touch is outside it.
				m_Objects[index].m_Target.TouchMovedUpdate(position);
			}
		}
	}
	
	///Create a target index.
	private bool SetObject(int index, ITouchListener source)
	{
		//Check if the entry exists.
		if(!m_Objects.ContainsKey(index))
		{
            // An entry is stored even when the raycast found no listener. That touch stays bound
            // to null until it ends, and later moves onto a listener never adopt it. A repeated
            // Began for the same finger keeps the first entry and returns false.
            m_Objects[index] = new TouchObject();
            m_Objects[index].m_Target = source;
			// Hover starts on because the touch began over its target.
			m_Objects[index].m_Hover = true;
			
			//Return true.
			if(source != null)
				return true;
		}
		
		//No object created, return false.
		return false;
	}
	
	///Manage the beginning of a touch (mousedown) event, ie screen contact, assigns the target interface.
	private void ManageTouchBegan(int index, Vector2 position)
	{
		//Set the touchobject to the appropirate target.
		if(SetObject(index, RaycastObject(position)))
		{
			//Touchobject implements ITouchListener:
			m_Objects[index].m_Target.TouchBegan(position);
		}
	}
	
	/// Manage the end of a touch event, removes the touches target.
	private void ManageTouchEnded(int index, Vector2 position)
    {
		//If exists.
		if(m_Objects != null)
		{
			//Matching key exists?
			if(m_Objects.ContainsKey(index) && m_Objects[index] != null)
			{
				//if the target exists:
				if(m_Objects[index].m_Target != null)
				{
					//Execute position?
					if(RaycastObject(position) == m_Objects[index].m_Target)
					{
						//Touched end.
						m_Objects[index].m_Target.TouchEnded(position);
					}
					else
					{
						//Touch go off somethign else.
						if(m_Objects[index].m_Hover == true)
						{
							//Canplled.
							m_Objects[index].m_Target.TouchCancelled(position);
						}
					}
				}

				//Delete the target.
				m_Objects.Remove(index);
			}
		}
	}
	
	///Raycast on touch position.
	private ITouchListener RaycastObject(Vector2 position)
	{
		RaycastHit hit;
		
		ITouchListener target = null;
		
		// This needs a camera tagged MainCamera, because Camera.main is null without one.
		float near = Camera.main.nearClipPlane;
		// The range is measured from the near plane, where the ray starts. For example, near 0.3
		// and far 1000 give a range of 999.7.
		float far = Camera.main.farClipPlane - near;
		
		// The ray starts at the touch point on the near plane and runs parallel to the camera's
		// forward axis. It is kept in m_DebugRay so that OnDrawGizmos can draw the last cast.
		m_DebugRay = new Ray(Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, near)), Camera.main.transform.forward);
		
		// Only the first collider hit counts. If that collider has no ITouchListener, the result
		// is null even when a listener lies behind it.
		if(Physics.Raycast (m_DebugRay, out hit, far))
		{
			//Do script find.
			target = hit.collider.GetComponent(typeof(ITouchListener)) as ITouchListener;

		}
		
		//return the object.
		return target;
	}
	
	//Debug.
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		// This draws the last raycast with the same length RaycastObject used.
		Gizmos.DrawLine(m_DebugRay.origin, m_DebugRay.origin + (m_DebugRay.direction * (Camera.main.farClipPlane - Camera.main.nearClipPlane)));
	}
}
