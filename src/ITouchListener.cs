/*
 * Touch events an implementer receives, from began through moves to ended or cancelled, each with
 * the position.
 */
using UnityEngine;

public interface ITouchListener
{
	void TouchBegan(Vector2 position);
	void TouchMovedIn(Vector2 position);
	void TouchMovedOut(Vector2 position);
	void TouchMovedUpdate(Vector2 position);
	void TouchEnded(Vector2 position);
	void TouchCancelled(Vector2 position);
}
