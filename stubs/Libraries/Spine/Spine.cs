// Stand-in for the Spine runtime (namespace Spine, Spine.Unity.SkeletonAnimation): state only. The game only imports the namespace (WestStage3.cs); no Spine member is called.
using System;
using UnityEngine;

namespace Spine
{
	// One animation playing on a track.
	public class TrackEntry
	{
		public int TrackIndex;

		public string AnimationName;

		public bool Loop;

		public float Delay;
	}

	// The animations set on each track; nothing is animated.
	public class AnimationState
	{
		private TrackEntry[] m_Tracks = new TrackEntry[0];

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			if (trackIndex >= m_Tracks.Length)
			{
				Array.Resize(ref m_Tracks, trackIndex + 1);
			}
			m_Tracks[trackIndex] = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
			return m_Tracks[trackIndex];
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = SetAnimation(trackIndex, animationName, loop);
			entry.Delay = delay;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < m_Tracks.Length ? m_Tracks[trackIndex] : null;
		}

		public void ClearTracks()
		{
			m_Tracks = new TrackEntry[0];
		}
	}
}

namespace Spine.Unity
{
	// The skeleton component: holds its AnimationState.
	public class SkeletonAnimation : MonoBehaviour
	{
		public string AnimationName;

		public bool loop;

		public Spine.AnimationState state = new Spine.AnimationState();
	}
}
