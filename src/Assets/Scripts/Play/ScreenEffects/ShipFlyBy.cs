/*
 * Plays a one-off flyby of a ship image, picking one of several configured ships at random. Init
 * must run first to fetch each ship's canvas, image and anchor components. Run then starts the
 * chosen ship's expand animation and a fade-out delay, and Update fades the ship after the delay
 * and hides it once the expand finishes.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

namespace ScreenEffects 
{
	[Serializable]
	public class ShipFlyBy : ScreenEffect 
	{
		[SerializeField] PlayerState playerState;
		[SerializeField] FlyingShip[] ships;
		[SerializeField] float flyTime;
		[SerializeField] float fadeOutDelay;
		[SerializeField] float fadeOutTime;

		FlyingShip currentShip;
		private bool running;
		private IxvenixTimer fadeOutTimer = new IxvenixTimer();

		/// <summary>
		/// True only when every ship's anchor has completed, not just the current ship's.
		/// </summary>
		public bool IsDone 
		{
			get {
				for (int i = 0; i < ships.Length; i++) {
					if (!ships[i].IsComplete) {
						return false;
					}
				}
				return true;
			}
		}

		public void Init () 
		{
			for (int i = 0; i < ships.Length; i++) {
				ships[i].Init();
			}
		}

		public void Run () 
		{
			// Integer Random.Range excludes the upper bound, so the index is from 0 to Length - 1.
			currentShip = ships[UnityEngine.Random.Range(0, ships.Length)];

			if (playerState.IsAdventureValid) {
				// Shows the player's ship model when an adventure is valid; otherwise the image
				// keeps its current sprite.
				currentShip.shipImage.sprite = ShipYard.instance.GetSpriteByShipModel(playerState.ship.model);
			}

			currentShip.anchor.StartExpand(flyTime);
			currentShip.shipCanvas.Show(0);
			fadeOutTimer.StartTimerBySeconds(fadeOutDelay);
			running = true;
			AudioManager.PlaySound(AudioManager.SoundEffect.ShipFlyBy);
		}

		public void Stop() 
		{
			running = false;
			for (int i = 0; i < ships.Length; i++) {
				ships[i].Hide();
			}
		}

		public void Update () 
		{
			if (fadeOutTimer.IsComplete == false) {
				fadeOutTimer.Update();
				if (fadeOutTimer.IsComplete) {
					currentShip.shipCanvas.Hide(fadeOutTime);
				}
			}

			// Hides the ship every frame while running and the anchor is complete, since only Stop
			// clears running.
			if (running && currentShip.anchor.IsComplete) {
				currentShip.Hide();
			}
		}

		[Serializable]
		public class FlyingShip 
		{
			[SerializeField] GameObject gameObject;
			/// <summary>
			/// Not serialized; Init fills these from the GameObject's components.
			/// </summary>
			[System.NonSerialized] public Image shipImage;
			[System.NonSerialized] public UIExpandAnchor anchor;
			[System.NonSerialized] public CanvasGroupController shipCanvas;
			private RectTransform _rectTrans;
			public RectTransform rectTrans 
			{
				get {
					return _rectTrans;
				}
			}

			public bool IsComplete 
			{
				get {
					return anchor.IsComplete;
				}
			}
			
			public void Init() 
			{
				SetToGameObject(gameObject);
				_rectTrans = gameObject.transform as RectTransform;
			}

			public void Hide() 
			{
				shipCanvas.Hide(0);
			}

			void SetToGameObject(GameObject go) 
			{
				shipCanvas = go.GetComponent<CanvasGroupController>();
				shipImage = go.GetComponent<Image>();
				anchor = go.GetComponent<UIExpandAnchor>();
			}
		}
	}
}
