/*
 * Base for every achievement: subclasses supply the type, texts, maxProgress and reward, while
 * this class keeps progress clamped. On reaching maxProgress it marks completion, queues a popup,
 * grants the reward and reports the type to AchievementAllDone.
 */
using UnityEngine;
using System.Runtime.Serialization;

namespace Achievements
{
	[System.Serializable]
	public abstract class Achievement : IDeserializationCallback
	{
		abstract public Type type { get; }
		abstract public string title { get; }
		public string description { get; private set; }
		abstract protected string GetDescription { get; }
		abstract public string rewardText { get; }
		abstract public int maxProgress { get; }
		public int currentProgress { get; protected set; }
		public bool completed { get; protected set; }

		abstract public void UnlockReward( bool showWindow );

		public Achievement()
		{
			ResetProgress();
			UpdateDescription();
		}

		/// <summary>
		/// Rebuilds description after binary deserialization so the text follows the current
		/// localization rather than whatever was stored.
		/// </summary>
		void IDeserializationCallback.OnDeserialization( System.Object sender )
		{
			UpdateDescription();
		}

		public void UpdateDescription()
		{
			description = GetDescription;
		}

		public void ResetProgress()
		{
			currentProgress = 0;
			completed = false;
		}

		public virtual void AddProgress( int addValue )
		{
			SetProgress( currentProgress + addValue );
		}

		public virtual void SetProgress( int progress )
		{
			// Clamps into 0..maxProgress; for example, 35 with a max of 29 stores 29 and
			// completes, and with maxProgress 0 any value completes at once.
			currentProgress = Mathf.Clamp( progress, 0, maxProgress );
			if ( currentProgress == maxProgress )
				SetToComplete();
		}

		public bool HasProgress
		{
			get { return maxProgress > 0; }
		}

		public float GetProgressPercentage()
		{
			// Zero when maxProgress is 0, which avoids a division by zero.
			return HasProgress ? ( float ) currentProgress / maxProgress : 0f;
		}

		public void SetToComplete()
		{
			// Setting completed before the calls below turns any repeated completion into a no-op.
			if ( completed ) return;
			
			currentProgress = maxProgress;
			completed = true;
			AchievementManager.instance.AddTypeToShow( type );
			UnlockReward( true );
			AchievementAllDone.instance.RecordAchievementComplete( type );			
		}

		virtual public void Validate()
		{
		}

		virtual public string GetExtraInfo
		{
			get { return GetDescription; }
		}
	}
}
