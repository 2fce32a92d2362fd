// Stand-in for UnityEngine's MonoBehaviour: coroutines; the messages are sent by EngineHost.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_HadAwake, m_HadStart;

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)EngineHost.FindMethod(GetType(), methodName).Invoke(this, null), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			// This starts even on an inactive object; Unity refuses and logs an error.
			var c = new Coroutine(this, name, routine);
			EngineHost.s_Coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName) { EngineHost.s_Coroutines.RemoveAll(c => c.m_Owner == this && c.m_Name == methodName); }
		public void StopAllCoroutines() { EngineHost.s_Coroutines.RemoveAll(c => c.m_Owner == this); }
	}
}
