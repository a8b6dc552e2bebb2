/*
 * Drives a seeded session through the launch and the tutorial, then checks how achievements are
 * earned, shown in the popup and overview windows, kept across a restart and cleared by a
 * confirmed reset. ToCaptainChoice and ToBalderossaIntro chain into a shared starting point, and
 * the tests read the screen text through Session.Screen. Achievement state is read from static
 * instance fields, so a later session sees what an earlier one completed until a reset clears it.
 * Part and Field use the live object list of EngineLoop and reflection to reach components and
 * private fields that the screen text does not show.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace FjordStar.Tests
{
	public class AchievementTests
	{
		/// <summary>
		/// The command that completes the active card; it is the second step of every choice round
		/// below.
		/// </summary>
		const string Confirm = "call MessageProgression.CompleteActiveMessageByConfirmButton";
		/// <summary>
		/// Prefix of each achievement row in the overview window, so counting lines that contain it
		/// counts the rows.
		/// </summary>
		const string Rows = "contentParent/OverviewAchievement(Clone)/name: ";

		/// <summary>
		/// Takes the first live object, in creation order, that carries a T; First throws when none
		/// does, which fails the test.
		/// </summary>
		static T Part<T>() where T : Component { return EngineLoop.AllGameObjects().Select(o => o.GetComponent<T>()).First(c => c != null); }

		/// <summary>
		/// Reads a private instance field by name and returns the object its component sits on; a
		/// missing field gives GetField null and the call throws.
		/// </summary>
		static GameObject Field(object target, string name)
		{
			return ((Component)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target)).gameObject;
		}

		// launch, English, the tutorial, the reward window closed: the captain card is dealt
		static Session ToCaptainChoice()
		{
			var session = new Session(seed: 3);
			session.Run("tap", "call LanguageChoiceWindow.OnClickedSetToLanguageIndex 0");
			// Thirteen rounds of swipe left, confirm and tap, so 39 commands in all, take the
			// tutorial to its end.
			session.Run(Enumerable.Repeat(new[] { "swipe left", Confirm, "tap" }, 13).SelectMany(c => c).ToArray());
			// Closing the reward window the tutorial achievement opens leaves the captain card in
			// front.
			session.Run("call AchievementsRewardWindow.Hide");
			return session;
		}

		// captain card, ship card (the right ship), the adventure start; the Balderossa intro is dealt
		static void ToBalderossaIntro(Session session)
		{
			Assert.Contains("regularTitleText: Choose your captain", session.Screen());
			session.Run("swipe left", Confirm, "tap");
			Assert.Contains("regularTitleText: Choose your ship", session.Screen());
			// The right choice picks the ship; the second tap moves past the card that follows it.
			session.Run("swipe right", Confirm, "tap", "tap");
			Assert.Contains("regularTitleText: The adventure begins", session.Screen());
			session.Run("swipe left", Confirm);
			Assert.Contains("regularTitleText: Welcome to Balderossa", session.Screen());
		}

		[Fact]
		public void AWoundCompletesBattleScarsWhichTheOverviewKeepsOverARestartUntilAReset()
		{
			using var session = ToCaptainChoice();
			ToBalderossaIntro(session);
			// Forcing the bar fight makes the next card deterministic instead of leaving it to the
			// seeded deal.
			session.Run("call MessageProgression.SetNextSituationName BarFight", "swipe right", Confirm, "tap");
			Assert.Contains("regularTitleText: A bar fight", session.Screen());
			session.Run("swipe left", Confirm, "tap", "swipe left", "tap");
			var screen = session.Screen();
			Assert.Contains("AchievementsPopupWindow/title: Battle scars", screen);
			Assert.Contains("AchievementsRewardWindow/rewardText: Padded shoulders for your characters.", screen);

			session.Run("call AchievementsRewardWindow.Hide", "call AchievementsOverviewWindow.OpenWindow true");
			screen = session.Screen();
			// The overview must list exactly 30 achievement rows.
			Assert.Equal(30, screen.Split('\n').Count(l => l.Contains(Rows)));
			Assert.Contains(Rows + "Battle scars", screen);
			Assert.Contains("progressPercentText: 7%", screen);

			// The restarted session still sees the completed flag; the percentage must survive
			// too.
			using var next = session.Restart();
			Assert.True(Achievements.AchievementTakeAWound.instance.completed);
			next.Run("call AchievementsOverviewWindow.OpenWindow true");
			Assert.Contains("progressPercentText: 7%", next.Screen());
			// The overview is closed first, so the reset confirmation is the window that receives
			// the confirm press.
			next.Run("call AchievementsOverviewWindow.OpenWindow false", "call SettingsWindow.StartAchievementConfirm", "press confirmButton");
			Assert.False(Achievements.AchievementTakeAWound.instance.completed);
			next.Run("call AchievementsOverviewWindow.OpenWindow true");
			// Only the absence of the old percentage is checked, not a new value.
			Assert.DoesNotContain("progressPercentText: 7%", next.Screen());
		}

		[Fact]
		public void TheFourStartCardsSetCaptainAndShipAndTheSecondAdventureDealsABlockedShip()
		{
			using var session = ToCaptainChoice();
			ToBalderossaIntro(session);
			var page = Part<AdventurePage>();
			Assert.True(Field(page, "shipImage").activeSelf);
			Assert.True(Field(page, "captainVisual").activeSelf);
			session.Run("call DetailsWindow.ToggleCaptain");
			Assert.Contains("DetailsWindow/titleText: Captain Arvid", session.Screen());
			session.Run("call DetailsWindow.ToggleShip");
			Assert.Contains("DetailsWindow/titleText: The Fantastic Destiny", session.Screen());
			Assert.Contains("shipModelText: Interceptor", session.Screen());

			// Retiring ends the first adventure; the confirm, the reward window close and the next
			// choice start the second one at the captain card.
			session.Run("call DetailsWindow.RetireButtonPressed", "press confirmButton", "call AchievementsRewardWindow.Hide", "swipe left", Confirm);
			Assert.Contains("regularTitleText: Choose your captain", session.Screen());
			session.Run("swipe left", Confirm, "tap");
			Assert.Contains("leftChoiceUI/textAndImageParent/textAndShipModelText: Raider", session.Screen());
			// The ship stays unset while the blocked choice is only highlighted.
			Assert.Null(Part<PlayerState>().ship);
			session.Run("swipe left", Confirm);
			var screen = session.Screen();
			Assert.Contains("ChoiceBlockWindow/descriptionText: This choice needs the full version. It calls for the ship: / Raider", screen);
			Assert.Contains("regularTitleText: Choose your ship", screen);
			// The block window must not have set the ship either.
			Assert.Null(Part<PlayerState>().ship);
			// After the block window is hidden, the right choice is taken instead and must give a
			// Hauler.
			session.Run("call ChoiceBlockWindow.Hide", "swipe right", "swipe right", Confirm, "tap");
			Assert.Equal(Ship.Model.Hauler, Part<PlayerState>().ship.model);
		}

		[Fact]
		public void LegendCountsTheOthersAndACancelledResetKeepsThemWhileAConfirmedOneStaysAfterARestart()
		{
			using var session = ToCaptainChoice();
			// Waiting lets the popup for the legend achievement appear, which counts 1 of the 29
			// others as done.
			session.Run("wait 4");
			Assert.Contains("AchievementsPopupWindow/description: Complete all other achievements. (1 / 29)", session.Screen());
			session.Run("call SettingsWindow.StartAchievementConfirm");
			Assert.Contains("ConfirmWindow/text: Reset all achievements? This cannot be undone.", session.Screen());
			session.Run("press cancelButton");
			// A cancelled reset leaves the tutorial achievement completed.
			Assert.True(Achievements.AchievementCompleteTutorial.instance.completed);
			session.Run("call SettingsWindow.StartAchievementConfirm", "press confirmButton");
			Assert.Contains("AchievementsPopupWindow/title: Achievements reset", session.Screen());
			using var next = session.Restart();
			// A confirmed reset stays in force for the next session.
			Assert.False(Achievements.AchievementCompleteTutorial.instance.completed);
		}

		[Fact]
		public void TheDetailsButtonOfTheTotalProgressOpensTheOverview()
		{
			using var session = ToCaptainChoice();
			// The long wait lets the total progress popup follow the retirement.
			session.Run("call DetailsWindow.ToggleCaptain", "call DetailsWindow.RetireButtonPressed", "press confirmButton", "call AchievementsRewardWindow.Hide", "wait 15");
			Assert.Contains("AchievementsPopupWindow/title: Achievements", session.Screen());
			session.Run("call AchievementsPopupWindow.ShowAchievementDetails");
			Assert.Contains("progressPercentText: 8%", session.Screen());
			// The details button must open the overview, not the details window.
			Assert.DoesNotContain("AchievementsDetailsWindow/titleText", session.Screen());
		}

		[Fact]
		public void ARewardSpriteGivenWithoutAColorShowsInWhite()
		{
			// A default session is enough, since the window method is called directly rather than
			// through commands.
			using var session = new Session();
			var window = AchievementsRewardWindow.instance;
			window.ShowAchievementRewardGranted(Achievements.AchievementTakeAWound.instance, window.paddedShouldersSprite);
			Assert.Equal(Color.white, Field(window, "rewardImage").GetComponent<UnityEngine.UI.Image>().color);
		}
	}
}
