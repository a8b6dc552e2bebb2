/*
 * Checks the quest log for the Elderwise quest line: the line is logged as active, completing it
 * grants an achievement and an epitaph line, and fleeing the final battle fails it. TakeLeft
 * forces a named situation and takes its left choice, and ToJulianStar plays a seeded session
 * through the portal to Julian Star; CrewTests also uses it, so the caller owns the returned
 * session and disposes it.
 */
using System.Linq;
using Xunit;

namespace FjordStar.Tests
{
	public class QuestTests
	{
		const string Confirm = "call MessageProgression.CompleteActiveMessageByConfirmButton";
		/// <summary>
		/// Prefix of the main quest description row in the quest log.
		/// </summary>
		const string Log = "questsListParent/LoggedQuestMAIN/descriptionText: ";

		static string[] Choose(int times)
		{
			// Each round is swipe left, confirm and tap.
			return Enumerable.Repeat(new[] { "swipe left", Confirm, "tap" }, times).SelectMany(c => c).ToArray();
		}

		// the named situation is dealt next and its left choice is taken
		static string[] TakeLeft(string situation)
		{
			// Forces the named card next, then taps past it and takes its left choice with the
			// confirm.
			return new[] { "call MessageProgression.SetNextSituationName " + situation, "swipe left", "tap", "swipe left", Confirm, "tap" };
		}

		// seed 3: from the launch through the portal to Julian Star
		internal static Session ToJulianStar()
		{
			var session = new Session(seed: 3);
			session.Run("tap", "call LanguageChoiceWindow.OnClickedSetToLanguageIndex 0");
			session.Run(Choose(13));
			session.Run("call AchievementsRewardWindow.Hide");
			session.Run(Choose(10));
			// Index 2 plans the trip to Julian Star; four more choices bring the portal and the
			// arrival.
			session.Run("call DetailsWindow.ToggleStarmap", "call DetailsWindow.SetStarmapSelectionSectorByIndex 2", "call DetailsWindow.StarMapAttemptTravel", "call DetailsWindow.ToggleStarmap");
			session.Run(Choose(4));
			Assert.Contains("sectorText: Travelling to Julian Star", session.Screen());
			return session;
		}

		[Fact]
		public void TheElderwiseLineIsLoggedActiveThenCompleteGivesItsAchievementAndItsEpitaphLine()
		{
			using var session = ToJulianStar();
			session.Run(TakeLeft("ElderwiseEben"));
			session.Run("call DetailsWindow.ToggleQuests");
			Assert.Contains(Log + "Help the Elderwise find Eben and save the world from Nidhogg.", session.Screen());
			// The quest log is toggled shut before the next card is forced.
			session.Run("call DetailsWindow.ToggleQuests");
			session.Run(TakeLeft("ElderwiseInterrogation"));
			session.Run(TakeLeft("NidhoggBattle"));
			Assert.Contains("AchievementsPopupWindow/title: Saviour of the galaxy", session.Screen());

			// The reward window is closed so that the toggle opens the quest log.
			session.Run("call AchievementsRewardWindow.Hide", "call DetailsWindow.ToggleQuests");
			var screen = session.Screen();
			Assert.Contains(Log + "You helped the Ebenfrost and the Elderwise save the world from Nidhogg.", screen);
			Assert.Contains("LoggedQuestMAIN/resultParent/resultText: Complete", screen);

			// The log is shut again, and retiring then shows the epitaph with the quest's lines.
			session.Run("call DetailsWindow.ToggleQuests", "call DetailsWindow.ToggleCaptain", "call DetailsWindow.RetireButtonPressed", "press confirmButton");
			screen = session.Screen();
			Assert.Contains("During your adventure you helped the Ebenfrost and the Elderwise save the world from certain doom.", screen);
			Assert.Contains("You saved the world with the Elderwise.", screen);
		}

		[Fact]
		public void FleeingNidhoggFailsTheElderwiseLine()
		{
			using var session = ToJulianStar();
			session.Run(TakeLeft("ElderwiseEben"));
			session.Run(TakeLeft("ElderwiseInterrogation"));
			// The right choice at the Nidhogg battle is the flight.
			session.Run("call MessageProgression.SetNextSituationName NidhoggBattle", "swipe left", "tap", "swipe right", Confirm, "tap");
			session.Run("call DetailsWindow.ToggleQuests");
			var screen = session.Screen();
			Assert.Contains(Log + "You fled from the most important space battle of all time", screen);
			Assert.Contains("LoggedQuestMAIN/resultParent/resultText: Failed", screen);
		}
	}
}
