/*
 * Owns one instance of each of three screen effects. In Awake it adds them to a list and
 * initializes them, and its own Update ticks every one of them each frame. Callers reach it
 * through the static instance, which is set in Awake and cleared in OnDestroy. ShowEffect runs or
 * stops an effect chosen by EffectType.
 */
using System.Collections.Generic;
using UnityEngine;
using ScreenEffects;

public class ScreenEffectsManager : MonoBehaviour 
{
	public static ScreenEffectsManager instance { get; private set; }

	[SerializeField] ScreenEffects.Gunshot gunshot = new ScreenEffects.Gunshot();
	[SerializeField] ScreenEffects.ShipFlyBy shipFlyBy = new ScreenEffects.ShipFlyBy();
	[SerializeField] ScreenEffects.Fistfight fistFight = new ScreenEffects.Fistfight();

	private List<ScreenEffect> effects = new List<ScreenEffect>();

	void Awake () 
	{
		instance = this;
		// The order of the list sets the order in which the effects are initialized and updated.
		effects.Add(gunshot);
		effects.Add(shipFlyBy);
		effects.Add(fistFight);
		InitEffects();
	}

	void OnDestroy () 
	{
		instance = null;
	}

	void Update () 
	{
		for (int i = 0; i < effects.Count; i++) {
			effects[i].Update();
		}
	}

	void InitEffects() 
	{
		for (int i = 0; i < effects.Count; i++) {
			effects[i].Init();
		}
	}

	public void ShowEffect(EffectType effectType, bool show = true)
	{
		ScreenEffect e = null;
		switch (effectType) {
		case EffectType.Gunshot: e = gunshot; break;
		case EffectType.ShipFlyBy: e = shipFlyBy; break;
		case EffectType.Fistfight: e = fistFight; break;
		// Any other EffectType leaves e null, so the call does nothing.
		default: e = null; break;
		}
		if (e != null) {
			if (show) {
				RunEffect(e);
			}
			else {
				StopEffect(e);
			}
		}
	}

	void RunEffect(ScreenEffect effect) 
	{
		effect.Run();
	}

	void StopEffect(ScreenEffect effect) 
	{
		effect.Stop();
	}
}
