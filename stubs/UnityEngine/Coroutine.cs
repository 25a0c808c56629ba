// Stand-in for Unity's Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction (UnityEngine is not in this build); see README.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal bool m_Done;
		List<Coroutine> m_Waiters = new List<Coroutine>();
		Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		object m_Wait;
		int m_WaitFrame;
		int m_EndOfFrame;
		double m_WaitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
		}

		internal void Step()
		{
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_Done = true;
					return;
				}
				if (m_Done)
				{
					return;
				}
				if (!moved)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0)
					{
						m_Done = true;
						foreach (Coroutine w in m_Waiters)
						{
							if (!w.m_Done && w.m_Wait == this)
							{
								w.Step();
							}
						}
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					m_Stack.Push((IEnumerator)y);
					continue;
				}
				Coroutine c = y as Coroutine;
				if (c != null)
				{
					if (c.m_Done)
					{
						continue;
					}
					c.m_Waiters.Add(this);
				}
				m_Wait = y;
				m_WaitFrame = Time.frameCount;
				m_EndOfFrame = Engine.s_InFrame && !Engine.s_EndOfFrame ? Time.frameCount : Time.frameCount + 1;
				if (y is WaitForSeconds)
				{
					m_WaitUntil = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
				}
				return;
			}
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_Wait is WaitForEndOfFrame)
			{
				return endOfFrame && Time.frameCount >= m_EndOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (m_Wait is WaitForSeconds)
			{
				return Time.frameCount > m_WaitFrame && Time.s_Time >= m_WaitUntil - 1e-5;
			}
			if (m_Wait is Coroutine)
			{
				return ((Coroutine)m_Wait).m_Done;
			}
			if (m_Wait is AsyncOperation)
			{
				return ((AsyncOperation)m_Wait).isDone;
			}
			return Time.frameCount > m_WaitFrame;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}
}
