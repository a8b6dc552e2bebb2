/*
 * Screen effect kinds, with Count equal to 4, and an interface for running, updating, stopping and
 * reporting completion.
 */
using UnityEngine;

namespace ScreenEffects
{
	public enum EffectType
	{
		NoEffect,
		Gunshot,
		ShipFlyBy,
		Fistfight,
		Count
	}

	public interface ScreenEffect
	{
		void Init();
		void Run();
		void Update();
		void Stop();
		bool IsDone { get; }
	}
}
