// Stand-in for UnityEngine's Coroutine and yield instructions (null, WaitForEndOfFrame, WaitForSeconds).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_Name;
		readonly IEnumerator m_Routine;
		float m_ResumeAt;
		int m_Frame;

		internal Coroutine(MonoBehaviour owner, string name, IEnumerator routine)
		{
			m_Owner = owner;
			m_Name = name;
			m_Routine = routine;
		}

		bool WaitsForEndOfFrame { get { return m_Routine.Current is WaitForEndOfFrame; } }

		// The end-of-frame pass resumes WaitForEndOfFrame; the update pass the others that did not run this frame.
		internal bool Ready(bool endOfFrame)
		{
			return endOfFrame ? WaitsForEndOfFrame : !WaitsForEndOfFrame && m_Frame != Time.frameCount && Time.time >= m_ResumeAt;
		}

		internal void Step()
		{
			m_Frame = Time.frameCount;
			try
			{
				if (!m_Routine.MoveNext()) { EngineHost.s_Coroutines.Remove(this); return; }
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				EngineHost.s_Coroutines.Remove(this);
				return;
			}
			var wait = m_Routine.Current as WaitForSeconds;
			// Any other yielded value, including a Coroutine, resumes on the next update pass in
			// this stub; Unity waits for a yielded Coroutine to finish.
			m_ResumeAt = wait == null ? 0f : Time.time + wait.m_Seconds;
		}
	}
}
