/*
 * Plays a short burst of smoke puffs, one after another. Run resets the count, shows the first
 * puff at once and arms a timer with a random delay. Update, called each frame, ticks the timer;
 * when it completes it shows the next puff and re-arms while puffs remain. Each puff is pinned at
 * a random height, shown fully and faded out, spun, throbbed and paired with a punch sound. Init
 * must run first so each SmokeObject has its components cached. Stop completes the timer and hides
 * every puff at once.
 */
using UnityEngine;

namespace ScreenEffects 
{
	[System.Serializable]
	public class Fistfight : ScreenEffect 
	{
		[SerializeField] SmokeObject[] smokes;

		/// <summary>
		/// Index of the next smoke to show and the count shown since Run; it is compared to
		/// smokes.Length to decide whether to re-arm the timer.
		/// </summary>
		private int smokesShown;
		private IxvenixTimer timer = new IxvenixTimer();

		[SerializeField] MinMaxFloat timeBetweenSmokes = new MinMaxFloat(0.1f, 0.2f);
		[SerializeField] float fadeOutTime = 0.5f;
		[SerializeField] MinMaxFloat bulletScreenAnchorInterval = new MinMaxFloat(0.2f, 0.8f);

		public void Init() 
		{
			for (int i = 0; i < smokes.Length; i++) {
				smokes[i].Init();
			}
		}

		public void Run() 
		{
			smokesShown = 0;
			ShowNextSmoke();
			AttemptStartSmokeTimer();
		}

		void ShowNextSmoke() 
		{
			SmokeObject smoke = smokes[smokesShown];
			RectTransform t = smoke.rectTrans;
			// Setting both anchor y values to one random value, such as 0.5 within the default 0.2
			// to 0.8, pins the smoke to that height. Zeroing anchoredPosition clears any offset
			// left over from an earlier showing.
			float y = Random.Range(bulletScreenAnchorInterval.min, bulletScreenAnchorInterval.max);
			t.anchorMin = new Vector2(t.anchorMin.x, y);
			t.anchorMax = new Vector2(t.anchorMax.x, y);
			t.anchoredPosition = Vector3.zero;
			// Shown at once with a duration of 0, then faded over fadeOutTime, which is also the
			// length of the rotation.
			smoke.canvasController.Show(0);
			smoke.canvasController.Hide(fadeOutTime);
			smoke.rotator.StartRotation(fadeOutTime);
			smoke.throbber.CommandThrob();
			AudioManager.PlaySound(AudioManager.SoundEffect.Punch);
			smokesShown++;
		}

		void AttemptStartSmokeTimer() 
		{
			bool stillRunning = smokesShown < smokes.Length;
			if (stillRunning) {
				timer.StartTimerBySeconds(timeBetweenSmokes.randomValue);
			}
		}

		public void Update() 
		{
			if (timer.IsComplete == false) {
				timer.Update();
				if (timer.IsComplete) {
					ShowNextSmoke();
					AttemptStartSmokeTimer();
				}
			}
		}

		public void Stop() 
		{
			timer.SetToComplete();
			for (int i = 0; i < smokes.Length; i++) {
				smokes[i].Hide();
			}
		}

		public bool IsDone 
		{
			get {
				return timer.IsComplete;
			}
		}

		[System.Serializable]
		public class SmokeObject 
		{
			[SerializeField] GameObject gameObject;
			[System.NonSerialized] public CanvasGroupController canvasController;
			[System.NonSerialized] public Rotator rotator;
			[System.NonSerialized] public ScaleThrobber throbber;
			private RectTransform _rectTrans;
			public RectTransform rectTrans 
			{
				get {
					return _rectTrans;
				}
			}
			
			public void Init() 
			{
				// Fills the public component fields from the serialized GameObject; they stay
				// unset until this runs.
				SetToGameObject(gameObject);
				_rectTrans = gameObject.transform as RectTransform;
			}

			public void Hide() 
			{
				canvasController.Hide(0);
			}

			void SetToGameObject(GameObject go) 
			{
				canvasController = go.GetComponent<CanvasGroupController>();
				rotator = go.GetComponent<Rotator>();
				throbber = go.GetComponent<ScaleThrobber>();
			}
		}
	}
}
