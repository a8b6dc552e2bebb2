/*
 * Animates a fixed pool of coin UI objects that fly either from this object toward a stash rect or
 * away from the stash, reusing coins instead of creating new ones. SendCoins picks a sound tier by
 * amount, takes coins out of the free list and starts each one's flight. Update then advances
 * every coin, and a coin goes back to the free list on the frame its timer finishes. The static
 * scale curve is shared by every Coin and read each frame of a flight.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinFlyer : MonoBehaviour
{
	/// <summary>
	/// Static so the nested Coin instances can read it; it is assigned in Awake, so with several
	/// flyers the last one to wake sets the curve for all of them.
	/// </summary>
	public static AnimationCurve GetCoinScaleCurve { get; private set; }

	[SerializeField] GameObject[] coinObjects;
	[SerializeField] RectTransform stashTransform;

	[SerializeField] MinMaxFloat flyTime = new MinMaxFloat(1f, 2f);
	[SerializeField] float spawnOffsetMax = 50f;

	private Coin[] coins;
	/// <summary>
	/// Coins not currently flying; the Contains checks keep each coin in it at most once.
	/// </summary>
	private List<Coin> freeCoins;

	[SerializeField] AnimationCurve coinScaleCurve = new AnimationCurve();

	void Awake()
	{
		coins = new Coin[coinObjects.Length];
		freeCoins = new List<Coin>(coinObjects.Length);
		for (int i = 0; i < coins.Length; i++) {
			coins[i] = new Coin(coinObjects[i]);
			AttemptAddCoinToFree(coins[i]);
		}

		GetCoinScaleCurve = coinScaleCurve;
	}

	void Start()
	{
		// Makes every coin a square as wide as the stash rect.
		SetCoinSize(stashTransform.rect.width);
	}

	static Vector3 GetTransformCenter(RectTransform rectTrans)
	{
		// Adds a quarter of the rect width to x, e.g. width 200 adds 50; coins aim at this point
		// rather than at the transform's position.
		return rectTrans.position + new Vector3(rectTrans.rect.width / 4f,0);
	}

	void SetCoinSize(float size)
	{
		for (int i = 0; i < coinObjects.Length; i++) {
			coinObjects[i].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
		}
	}

	public void SendCoinsToStash(int coinAmount) 
	{
		SendCoins(coinAmount, CoinTarget.Stash);
	}

	public void RemoveCoinsFromStash(int coinAmount) 
	{
		SendCoins(coinAmount, CoinTarget.Remove);
	}

	void SendCoins(int amount, CoinTarget target) {
		if (amount <= 0) {
			return;
		}
		// The sound tier comes from the amount alone: at or above the big minimum plays the big
		// sound, otherwise at or above the medium minimum plays the medium one, otherwise the
		// small one.
		if (amount >= Balance.values.nuggetAmountBig.min) {
			AudioManager.PlaySound(AudioManager.SoundEffect.CoinBig);
		}
		else if (amount >= Balance.values.nuggetAmountMedium.min) {
			AudioManager.PlaySound(AudioManager.SoundEffect.CoinMedium);
		}
		else {
			AudioManager.PlaySound(AudioManager.SoundEffect.CoinSmall);
		}

		// With too few free coins, every coin is stopped and returned to the pool, so coins in
		// flight restart. An amount above the pool size still sends only as many coins as exist.
		if (freeCoins.Count < amount) {
			TurnOffAllCoins();
		}

		int sent = 0;
		for (int i = 0; i < freeCoins.Count; i++) {
			Coin c = freeCoins[i];
			if (sent < amount) {
				if (target == CoinTarget.Stash) {
					// Stash flights start at a random point within spawnOffsetMax of this object,
					// track the stash rect, and play the pouch sound on landing.
					c.Fly(flyTime.randomValue, transform.position + new Vector3(Random.Range(-spawnOffsetMax, spawnOffsetMax), Random.Range(-spawnOffsetMax, spawnOffsetMax)), stashTransform, true);
				}
				else if (target == CoinTarget.Remove) {
					// Removal flights go from the stash aim point to a random spot near the stash
					// position, with no end sound.
					c.Fly(flyTime.randomValue, GetTransformCenter(stashTransform), stashTransform.position + new Vector3(Random.Range(-spawnOffsetMax, spawnOffsetMax), Random.Range(-spawnOffsetMax, spawnOffsetMax)), false);
				}
				bool removed = AttemptRemoveCoinFromFree(c);
				if (removed) {
					// Removing shifts later entries down, so the index steps back to visit the
					// coin that moved into slot i.
					i--;
					sent++;
				}
			}
			else {
				// Free coins beyond the requested amount are kept hidden.
				c.TurnOff();
			}
		}
	}

	void Update()
	{
		for (int i = 0; i < coins.Length; i++) {
			Coin c = coins[i];
			c.Update();
			// True only on the frame the flight ends, so each coin rejoins the pool and plays its
			// end sound once.
			if (c.IsDoneOnce) {
				AttemptAddCoinToFree(c);
			}
		}
	}

	bool AttemptAddCoinToFree(Coin coin)
	{
		if (freeCoins.Contains(coin) == false) {
			freeCoins.Add(coin);
			if (coin.ShouldPlayEndSound) {
				AudioManager.PlaySound(AudioManager.SoundEffect.CoinPouch);
			}
			return true;
		}
		return false;
	}

	bool AttemptRemoveCoinFromFree(Coin coin)
	{
		if (freeCoins.Contains(coin)) {
			freeCoins.Remove(coin);
			return true;
		}
		return false;
	}

	public void TurnOffAllCoins()
	{
		for (int i = 0; i < coins.Length; i++) {
			Coin c = coins[i];
			c.TurnOff();
			// Unlike AttemptAddCoinToFree, this returns coins without playing the end sound.
			if (freeCoins.Contains(c) == false) {
				freeCoins.Add(c);
			}
		}
	}

	/// <summary>
	/// A pooled coin object plus its flight state: start and end points, an optional tracked
	/// target, a timer and an end-sound flag.
	/// </summary>
	private class Coin
	{
		public GameObject gameObject;

		Vector3 fromPos;
		Vector3 toPos;	
		RectTransform toTransform; // Can be null.
		public IxvenixTimer timer = new IxvenixTimer();

		bool wasDone = false; // To tell when it's done for the first time.
		bool playEndSound = false; // True if the coin pour sound should be played when this coin stops.

		public Coin(GameObject gameObject) 
		{
			this.gameObject = gameObject;
		}

		public void Fly(float time, Vector3 fromPos, Vector3 toPos, bool playEndSound) 
		{
			gameObject.SetActive(true);
			timer.StartTimerBySeconds(time);
			gameObject.transform.position = this.fromPos = fromPos;
			wasDone = false;
			this.toPos = toPos;
			this.playEndSound = playEndSound;
			// Clearing the target makes Update use the fixed toPos.
			this.toTransform = null;
		}

		public void Fly(float time, Vector3 fromPos, RectTransform toTransform, bool playEndSound) 
		{
			gameObject.SetActive(true);
			timer.StartTimerBySeconds(time);
			gameObject.transform.position = this.fromPos = fromPos;
			wasDone = false;
			this.toTransform = toTransform;
			// Initial aim only; Update re-reads the target every frame, so a moving stash is
			// followed.
			this.toPos = GetTransformCenter(toTransform);
			this.playEndSound = playEndSound;
		}

		public bool ShouldPlayEndSound {
			get {
				return playEndSound;
			}
		}

		public void TurnOff() 
		{
			gameObject.SetActive(false);
		}

		bool TargetIsTransform 
		{
			get {
				return toTransform != null;
			}
		}

		public void Update() 
		{
			// Records completion before this frame's tick, which lets IsDoneOnce detect the
			// change.
			wasDone = timer.IsComplete;
			if (timer.IsComplete == false) {
				timer.Update();
				if (timer.IsComplete) {
					if (TargetIsTransform) {
						toPos = GetTransformCenter(toTransform);
					}
					// On completion the coin snaps to the end point at the curve's end scale and
					// then hides.
					gameObject.transform.position = toPos;
					float animCurveNumberScale = GetCoinScaleCurve.Evaluate (1f);
					gameObject.transform.localScale = new Vector3 (animCurveNumberScale, animCurveNumberScale, animCurveNumberScale);
					TurnOff ();
				}
				else {
					if (TargetIsTransform) {
						toPos = GetTransformCenter(toTransform);
					}
					// Vector3.Slerp interpolates direction and length about the world origin, so
					// the path arcs rather than running straight.
					gameObject.transform.position = Vector3.Slerp(fromPos, toPos, timer.PercentComplete());
					float animCurveNumberScale = GetCoinScaleCurve.Evaluate (timer.PercentComplete ());
					gameObject.transform.localScale = new Vector3 (animCurveNumberScale, animCurveNumberScale, animCurveNumberScale);	
				}
			}
		}

		public bool IsDone 
		{
			get {
				return timer.IsComplete;
			}
		}

		public bool IsDoneOnce 
		{
			get {
				return (wasDone == false && timer.IsComplete);
			}
		}
	}

	enum CoinTarget { Stash, Remove }
}
