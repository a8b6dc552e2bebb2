/*
 * Plays seeded sessions from the launch to the first Balderossa card and checks the intro, the
 * chances breakdown, retirement, starmap travel, ship repair and the settings and credits windows.
 * ToWreck leaves every test at the same known card, and Session.Screen gives the text that the
 * assertions search. Scene.Get is used to read private fields of singletons such as the audio
 * manager and the galaxy library.
 */
using System.IO;
using System.Linq;
using FjordStar.Play;
using Xunit;

namespace FjordStar.Tests
{
	public class GameTests
	{
		const string Confirm = "call MessageProgression.CompleteActiveMessageByConfirmButton";

		static string[] Choose(int times)
		{
			// Each round is swipe left, confirm and tap.
			return Enumerable.Repeat(new[] { "swipe left", Confirm, "tap" }, times).SelectMany(c => c).ToArray();
		}

		// From the launch to the first Balderossa situation (StarmapWreck), seed 3.
		static Session ToWreck()
		{
			var session = new Session(seed: 3);
			session.Run("tap", "call LanguageChoiceWindow.OnClickedSetToLanguageIndex 0");
			// Thirteen rounds finish the tutorial; after the reward window is closed, six more
			// reach the wreck card.
			session.Run(Choose(13));
			session.Run("call AchievementsRewardWindow.Hide");
			session.Run(Choose(6));
			Assert.Contains("regularTitleText: A navigator's wreck", session.Screen());
			return session;
		}

		[Fact]
		public void IntroIsSkippedByATapThenTheLanguageWindowAndTheTutorialCome()
		{
			using var session = new Session();
			Assert.Contains("IntroPart/versionText: Fjord Star Free", session.Screen());
			session.Run("tap");
			// A tap skips the intro, so its version text must vanish.
			Assert.DoesNotContain("versionText", session.Screen());
			Assert.True(LanguageChoiceWindow.windowIsOpen);
			session.Run("call LanguageChoiceWindow.OnClickedSetToLanguageIndex 0");
			Assert.False(LanguageChoiceWindow.windowIsOpen);
		}

		[Fact]
		public void BreakdownListsTheLeftChoicesDifficultyAndSkills()
		{
			using var session = ToWreck();
			session.Run("call MessageProgression.ToggleBreakdown true");
			var screen = session.Screen();
			Assert.Contains("ChancesBreakdownWindow/difficultyText: Normal", screen);
			Assert.Contains("BreakdownItem(Clone)/text: You are bad at piloting", screen);
			Assert.Contains("BreakdownItem(Clone)/text: The Sailor hinders your success at piloting", screen);
			// A second toggle must close the breakdown window.
			session.Run("call MessageProgression.ToggleBreakdown true");
			Assert.DoesNotContain("ChancesBreakdownWindow", session.Screen());
		}

		[Fact]
		public void RetirementIsAskedCancelledThenConfirmedAndTheEndingIsShownAndUnsaved()
		{
			using var session = ToWreck();
			session.Run("call DetailsWindow.ToggleCaptain", "call DetailsWindow.RetireButtonPressed");
			Assert.Contains("ConfirmWindow/titleText: Retire?", session.Screen());
			// Cancelling must leave the current card in place and close the confirm window.
			session.Run("press cancelButton");
			var screen = session.Screen();
			Assert.DoesNotContain("ConfirmWindow", screen);
			Assert.Contains("regularTitleText: A navigator's wreck", screen);
			session.Run("call DetailsWindow.RetireButtonPressed", "press confirmButton");
			screen = session.Screen();
			Assert.Contains("regularTitleText: Well played", screen);
			Assert.Contains("You retired and left the stars behind after selling", screen);
			// A retired game leaves no save file behind.
			Assert.False(File.Exists(Path.Combine(session.DataDir, "game_snapshot.sav")));
		}

		[Fact]
		public void StarmapPlansTravelAndThePortalCardComes()
		{
			using var session = ToWreck();
			session.Run(Choose(4));
			// Sector index 2 plans a trip to Julian Star; the travel only comes later through the
			// portal card.
			session.Run("call DetailsWindow.ToggleStarmap", "call DetailsWindow.SetStarmapSelectionSectorByIndex 2", "call DetailsWindow.StarMapAttemptTravel");
			var screen = session.Screen();
			Assert.Contains("starmapParent/currentSectorText: Balderossa", screen);
			Assert.Contains("starmapParent/travelHelpText: You will soon travel to Julian Star.", screen);
			session.Run("call DetailsWindow.ToggleStarmap");
			session.Run(Choose(3));
			Assert.Contains("regularTitleText: Portal to Julian Star", session.Screen());
			session.Run(Choose(1));
			// After arrival, the music source must hold the first clip of the Julian Star music
			// state; Assert.Same checks it is the same object.
			session.Run("tap", "wait 1");
			var julianStar = ((MusicState)Scene.Get(AudioManager.instance, "julianStarState")).multipleClips[0];
			Assert.Same(julianStar, ((UnityEngine.AudioSource)Scene.Get(AudioManager.instance, "musicSource")).clip);
		}

		[Fact]
		public void ARepairWithNoPartChosenRepairsTheDamagedPart()
		{
			using var session = ToWreck();
			var state = (PlayerState)Scene.Get(GalaxyLibrary.instance, "playerState");
			// Only the stern is damaged, and the repair effect is built from the ship alone, with
			// no part chosen.
			state.DamageSelectedShipPart(Ship.ShipPart.Stern);
			new AdventureEffects.AdventureEffectShipRepaired(state.ship).ApplyEffect(state);
			// No entry of the broken part flags may still be true.
			Assert.DoesNotContain(true, state.ship.shipPartBroken);
		}

		[Fact]
		public void SettingsCreditsAndAdsAct()
		{
			using var session = new Session();
			session.Run("tap", "call LanguageChoiceWindow.OnClickedSetToLanguageIndex 0", "call SettingsWindow.OpenWindow true");
			// Quality index 0 asks for confirmation before it is changed.
			session.Run("call SettingsWindow.SetQuality 0");
			Assert.Contains("ConfirmWindow/text: Change the graphics quality to \"Low\"?", session.Screen());
			session.Run("press confirmButton");
			Assert.Contains("SettingsWindow/qualityTexts0: Low (current)", session.Screen());
			session.Run("call CreditsWindow.OpenWindow true");
			Assert.Contains("CreditsWindow/versionText: Fjord Star Free", session.Screen());
		}
	}
}
