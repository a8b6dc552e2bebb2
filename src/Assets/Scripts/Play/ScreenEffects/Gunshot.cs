/*
 * Fires a burst of bullet marks, one after another. Run shows the first mark at once and arms a
 * timer. Update ticks that timer; each time it completes, the next mark is shown and the timer is
 * re-armed with a random delay from timeBetweenBullets while marks remain. Each mark is pinned at
 * a random height, shown fully, faded over fadeOutTime and paired with a gunshot sound. Init is
 * empty because the canvases are referenced directly.
 */
using UnityEngine;

namespace ScreenEffects 
{
	[System.Serializable]
	public class Gunshot : ScreenEffect 
	{
		[SerializeField] CanvasGroupController[] bulletCanvases;

		private int bulletsShown;
		private IxvenixTimer timer = new IxvenixTimer();

		[SerializeField] MinMaxFloat timeBetweenBullets = new MinMaxFloat(0.1f, 0.2f);
		[SerializeField] float fadeOutTime = 0.5f;
		[SerializeField] MinMaxFloat bulletScreenAnchorInterval = new MinMaxFloat(0.2f, 0.8f);

		public void Init() 
		{
		}

		public void Run() 
		{
			bulletsShown = 0;
			ShowNextBullet();
			AttemptStartBulletTimer();
		}

		void ShowNextBullet() 
		{
			CanvasGroupController controller = bulletCanvases[bulletsShown];
			RectTransform t = controller.transform as RectTransform;
			float y = Random.Range(bulletScreenAnchorInterval.min, bulletScreenAnchorInterval.max);
			t.anchorMin = new Vector2(t.anchorMin.x, y);
			t.anchorMax = new Vector2(t.anchorMax.x, y);
			t.anchoredPosition = Vector3.zero;
			controller.Show(0);
			controller.Hide(fadeOutTime);
			AudioManager.PlaySound(AudioManager.SoundEffect.Gunshot);
			bulletsShown++;
		}

		void AttemptStartBulletTimer() 
		{
			// With three canvases, Run shows index 0 and arms the timer. The timer then fires
			// twice, showing 1 and 2, after which bulletsShown is 3 and no new timer starts.
			bool stillRunning = bulletsShown < bulletCanvases.Length;
			if (stillRunning) {
				timer.StartTimerBySeconds(timeBetweenBullets.randomValue);
			}
		}

		public void Update() 
		{
			if (timer.IsComplete == false) {
				timer.Update();
				if (timer.IsComplete) {
					ShowNextBullet();
					AttemptStartBulletTimer();
				}
			}
		}

		public void Stop() 
		{
			// Completing the timer stops Update from showing further marks before all of them are
			// hidden.
			timer.SetToComplete();
			for (int i = 0; i < bulletCanvases.Length; i++) {
				bulletCanvases[i].Hide(0);
			}
		}

		public bool IsDone 
		{
			get {
				return timer.IsComplete;
			}
		}
	}
}
