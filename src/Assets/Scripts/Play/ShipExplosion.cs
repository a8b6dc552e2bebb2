/*
 * Plays an animated explosion with a set of expanding shockwave rings, and hides them again.
 * PlayExplosion fires the animator trigger and starts a timer for each shockwave. Update grows
 * each shockwave along the curve until all timers finish, then stops updating. HideExplosion
 * resets the animator and hides everything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShipExplosion : MonoBehaviour 
{
	[SerializeField] Animator explosionAnimator;
	[SerializeField] Image explosionImage;

	[Header("Shockwaves")]
	[SerializeField] Shockwave[] shockwaves;
	[SerializeField] MinMaxFloat shockwaveTime = new MinMaxFloat();
	[SerializeField] MinMaxFloat degreesBetweenShockwaves = new MinMaxFloat(30, 90);
	[SerializeField] AnimationCurve shockwaveCurve;
	bool shockwavesAreOn = false;

	int explodeHash;

	void Awake() 
	{
		explodeHash = Animator.StringToHash("Explode");
	}

	void OnEnable()
	{
		explosionAnimator.StartPlayback();
		// On enable the animator enters playback mode and the image stays hidden until an
		// explosion plays.
		explosionImage.enabled = false;
	}

	public void HideExplosion()
	{
		explosionAnimator.StopPlayback();
		explosionImage.enabled = false;

		shockwavesAreOn = false;
		for (int i = 0; i < shockwaves.Length; i++) {
			Shockwave s = shockwaves[i];
			s.canvasControl.Hide(0);
		}
	}
	
	public void PlayExplosion() 
	{
		shockwavesAreOn = true;
		explosionAnimator.SetTrigger(explodeHash);

		// All shockwaves share a random base angle, and shockwave i adds i times its own random
		// spacing; e.g. base 100, i = 2 and spacing 45 give 190 degrees.
		float angle = UnityEngine.Random.Range(0f, 360f);
		for (int i = 0; i < shockwaves.Length; i++) {
			Shockwave s = shockwaves[i];
			float time = shockwaveTime.randomValue;
			s.shockwaveTimer.StartTimerBySeconds(time);
			s.transform.localScale = Vector3.one * s.minMaxScale.min;
			s.transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle + (i * UnityEngine.Random.Range(degreesBetweenShockwaves.min, degreesBetweenShockwaves.max)));
			// Uses the same random time for the canvas as for the shockwave's growth timer.
			s.canvasControl.Hide(time); 
		}
		AudioManager.PlaySound(AudioManager.SoundEffect.Explosion);
	}

	void Update() 
	{
		if (shockwavesAreOn) {
			UpdateShockwaves();
		}
	}

	void UpdateShockwaves() 
	{
		bool running = false;
		for (int i = 0; i < shockwaves.Length; i++) {
			Shockwave s = shockwaves[i];
			if (s.shockwaveTimer.IsComplete) {
				// Finished shockwaves are pinned at full scale while others still run.
				s.transform.localScale = Vector3.one * s.minMaxScale.max;
			}
			else {
				running = true;
				s.shockwaveTimer.Update();
				s.transform.localScale = Vector3.one * Mathf.Lerp(s.minMaxScale.min, s.minMaxScale.max, shockwaveCurve.Evaluate(s.shockwaveTimer.PercentComplete()));
			}
		}
		// Once none are running, Update stops calling this until the next PlayExplosion.
		if (running == false) {
			shockwavesAreOn = false;
		}
	}

	[Serializable]
	public class Shockwave 
	{
		public Transform transform;
		public CanvasGroupController canvasControl;
		/// <summary>
		/// The scale range a shockwave grows through, from min at the start to max at the end.
		/// </summary>
		public MinMaxFloat minMaxScale = new MinMaxFloat(0, 1);
		public IxvenixTimer shockwaveTimer = new IxvenixTimer();
	}
}
