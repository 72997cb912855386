/*
 * Describes one sound request: id, volume, group and ambient flags, and an optional world
 * position.
 */
using UnityEngine;

namespace SolleTo.Sounds
{
	public struct SoundInfo
	{
		public SoundInfo(int soundId)
		{
			volume = 1f;
			this.soundId = soundId;
			group = false;
			ambient = false;
			position = null;
		}

		public float volume;
		public int soundId;
		public bool group;
		public bool ambient;
		public Vector3? position;
	}
}
