// Stand-in for UnityEngine's Animation, AnimationState, AnimationClip, WrapMode and PlayMode (Unity 4 API subset
// used by the game). No poses: one clip plays at a time, queued clips start when it ends. Evaluated lazily from
// Time.time; a disabled Animation stands still. Cross-fades switch at once.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal Animation m_Owner;
		internal float m_Speed = 1f;
		public string name;
		public float time;
		public float length;
		public WrapMode wrapMode;

		public float speed { get { return m_Speed; } set { m_Owner.Sync(); m_Speed = value; } }
	}

	public class Animation : Behaviour
	{
		[SerializeField] string[] m_ClipNames = new string[0];
		[SerializeField] AnimationClip[] m_Clips = new AnimationClip[0];
		Dictionary<string, AnimationState> m_States;
		AnimationState m_Current;
		List<AnimationState> m_Queue = new List<AnimationState>();
		float m_LastTime;

		public new bool enabled { get { return base.enabled; } set { Sync(); base.enabled = value; } }

		public AnimationState this[string name] { get { AnimationState s; States.TryGetValue(name, out s); return s; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			List<string> names = new List<string>(m_ClipNames) { newName };
			List<AnimationClip> clips = new List<AnimationClip>(m_Clips) { clip };
			m_ClipNames = names.ToArray();
			m_Clips = clips.ToArray();
			m_States = null;
		}

		public bool Play(string animation)
		{
			Sync();
			AnimationState s = this[animation];
			if (s == null)
				return false;
			m_Queue.Clear();
			if (s != m_Current)
				s.time = 0f;
			m_Current = s;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation); }

		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f)
		{
			Sync();
			AnimationState s = this[animation];
			if (s != null && m_Current == null)
			{
				s.time = 0f;
				m_Current = s;
			}
			else if (s != null)
				m_Queue.Add(s);
			// Returns the clip's own state, so its time and speed are shared with direct plays of
			// it; Unity instead hands back a separate queued copy.
			return s;
		}

		public bool IsPlaying(string name) { Sync(); return m_Current != null && m_Current.name == name; }

		public void Rewind(string name) { Sync(); AnimationState s = this[name]; if (s != null) s.time = 0f; }

		public void Stop()
		{
			Sync();
			if (m_Current != null)
				m_Current.time = 0f;
			m_Current = null;
			m_Queue.Clear();
		}

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (m_States == null)
				{
					m_States = new Dictionary<string, AnimationState>();
					for (int i = 0; i < m_Clips.Length; i++)
					{
						AnimationState s = new AnimationState { m_Owner = this, name = m_ClipNames[i], length = m_Clips[i].length, wrapMode = m_Clips[i].wrapMode };
						m_States[s.name] = s;
					}
				}
				return m_States;
			}
		}

		// Advances the playing clip to Time.time; a one-shot clip that ends hands its leftover time to the next queued one.
		internal void Sync()
		{
			float dt = Time.time - m_LastTime;
			m_LastTime = Time.time;
			if (!base.enabled || dt <= 0f)
				return;
			while (m_Current != null)
			{
				m_Current.time += dt * m_Current.m_Speed;
				WrapMode w = m_Current.wrapMode;
				// A negative speed never ends a one-shot clip here, so nothing queued starts,
				// while in Unity a clip played backwards stops at its start.
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || m_Current.m_Speed <= 0f || m_Current.time < m_Current.length)
					return;
				dt = (m_Current.time - m_Current.length) / m_Current.m_Speed;
				m_Current.time = 0f;
				m_Current = m_Queue.Count > 0 ? m_Queue[0] : null;
				if (m_Current != null)
				{
					m_Queue.RemoveAt(0);
					m_Current.time = 0f;
				}
			}
		}
	}
}
