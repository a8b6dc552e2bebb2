/*
 * Plays seeded sessions through the tutorial and into an adventure to check core game rules:
 * choice difficulty, skill levels, the timed message, the language setting, swiping and
 * confirming, saving and loading, and the mega reset. ToAdventure and Times build command lists
 * that Session.Run carries out in order, and Session.Screen returns the text the tests search.
 * Several tests start a second session over the same data directory, so settings and the save file
 * carry over from one session to the next.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace FjordStar.Tests
{
	public class CoreTests
	{
		/// <summary>
		/// One choice round without a tap, unlike the rounds in the other test classes.
		/// </summary>
		static readonly string[] Choose = { "swipe left", "call MessageProgression.CompleteActiveMessageByConfirmButton" };

		/// <summary>
		/// Repeats the whole command sequence n times; for example Times(2, Choose) gives four
		/// commands: swipe left, confirm, swipe left, confirm.
		/// </summary>
		static string[] Times(int n, params string[] commands) { return Enumerable.Repeat(commands, n).SelectMany(c => c).ToArray(); }

		// intro, English, the tutorial, the reward window: the captain choice is on screen
		static void ToAdventure(Session session)
		{
			session.Run("tap", "call LanguageChoiceWindow.OnClickedSetToLanguageIndex 0");
			session.Run(Times(13, Choose));
			// The wait comes before the reward window is closed.
			session.Run("wait 6", "call AchievementsRewardWindow.Hide");
		}

		static T Part<T>() where T : Component { return EngineLoop.AllGameObjects().Select(o => o.GetComponent<T>()).First(c => c != null); }

		[Fact]
		public void ChoicesShowTheirMendedDifficulty()
		{
			using var session = new Session(seed: 3);
			session.Run("tap", "call LanguageChoiceWindow.OnClickedSetToLanguageIndex 0");
			session.Run(Times(6, Choose));
			var screen = session.Screen();
			Assert.Contains("leftChoiceUI/difficultyText: Easy", screen);
			Assert.Contains("rightChoiceUI/difficultyText: Hard", screen);
		}

		[Fact]
		public void SkillLevelsFollowTheirValues()
		{
			// Values 0, 1, 2, -1 and -3 are checked; values between or beyond them are not.
			Assert.Equal(SkillLevel.Neutral, SkillVisualManager.GetSkillLevelFromValue(0));
			Assert.Equal(SkillLevel.Good, SkillVisualManager.GetSkillLevelFromValue(1));
			Assert.Equal(SkillLevel.Amazing, SkillVisualManager.GetSkillLevelFromValue(2));
			Assert.Equal(SkillLevel.Bad, SkillVisualManager.GetSkillLevelFromValue(-1));
			Assert.Equal(SkillLevel.Lousy, SkillVisualManager.GetSkillLevelFromValue(-3));
		}

		[Fact]
		public void TimeMessageShowsAndFadesAway()
		{
			using var session = new Session(seed: 3);
			ToAdventure(session);
			session.Run(Times(8, Choose));
			// Eight choices into the adventure the mid message must be on screen, and three
			// seconds later it must be gone.
			Assert.Contains("MidMessageWindow/canvasControl/text: ", session.Screen());
			session.Run("wait 3");
			Assert.DoesNotContain("MidMessageWindow", session.Screen());
		}

		[Fact]
		public void LanguageChangesTheTextsAndIsKeptForTheNextStart()
		{
			using var session = new Session();
			Assert.Contains("regularTitleText: Welcome", session.Screen());
			// Index 1 gives the Swedish texts, and the restarted session must still show them.
			session.Run("tap", "call LanguageChoiceWindow.OnClickedSetToLanguageIndex 1");
			var swedish = session.Screen();
			Assert.DoesNotContain("Welcome to Fjord Star!", swedish);
			Assert.Contains("regularTitleText: Välkommen", swedish);
			using var next = session.Restart();
			Assert.Contains("regularTitleText: Välkommen", next.Screen());
			next.Run("call LanguageChoiceWindow.OnClickedSetToLanguageIndex 2");
			// Index 2 must be written to the stored settings as German.
			Assert.Equal(Localization.Language.German, AppSettings.data.language);
		}

		[Fact]
		public void SwipeHighlightsSwipeToTheOtherSideMovesTheHighlightConfirmChooses()
		{
			using var session = new Session(seed: 3);
			session.Run("tap", "call LanguageChoiceWindow.OnClickedSetToLanguageIndex 0");
			// A first swipe only highlights a side; it does not choose.
			session.Run("swipe left");
			Assert.Equal(MessageProgression.State.LeftHighlight, MessageProgression.instance.currentState);
			session.Run("swipe right");
			Assert.Equal(MessageProgression.State.RightHighlight, MessageProgression.instance.currentState);
			// Only the confirm after the highlight completes the choice.
			session.Run("swipe left", "call MessageProgression.CompleteActiveMessageByConfirmButton");
			Assert.Contains("Well dragged.", session.Screen());
			session.Run("swipe left");
			Assert.Contains("What kind of captain", session.Screen());
			session.Run(Choose);
			Assert.Contains("Good people are hard to come by", session.Screen());
		}

		[Fact]
		public void AFailedLoadLeavesTheSaveFreeToBeWrittenAgain()
		{
			using var session = new Session(seed: 3);
			ToAdventure(session);
			// Quitting the first session comes before the save is overwritten with text that
			// cannot load.
			session.Run("quit");
			var save = Path.Combine(session.DataDir, "game_snapshot.sav");
			File.WriteAllText(save, "no save");
			// The second session opens the same data directory, so it tries to load the broken
			// save.
			using var broken = new Session(session.DataDir);
			broken.Run("wait 1");
			Assert.Contains("Load Game Failed", broken.Screen());
			// There is no assertion here; an exception from this write fails the test.
			File.WriteAllText(save, "the next save"); // refused while the failed load still holds the file
		}

		[Fact]
		public void SavedAdventureComesBackWithItsQuestAndGameOverDeletesIt()
		{
			using var session = new Session(seed: 3);
			ToAdventure(session);
			session.Run(Times(7, Choose));
			// Sector index 4 is chosen on the starmap, and after the trip the current sector must
			// be NilsPoint.
			session.Run("call DetailsWindow.ToggleStarmap", "call DetailsWindow.SetStarmapSelectionSectorByIndex 4", "call DetailsWindow.StarMapAttemptTravel", "call DetailsWindow.CloseWindow");
			session.Run(Times(6, Choose));
			Assert.True(QuestManager.instance.IsQuestComplete("AssassinFound"));
			var state = Part<PlayerState>();
			string captain = state.captain.name, ship = state.ship.name, card = MessageProgression.instance.CurrentMessage.description;
			// The values are taken before the restart so they can be compared after the reload.
			int nuggets = state.nuggets, crew = state.crew.Count; float fuel = state.fuel;

			using var resumed = session.Restart();
			resumed.Run("wait 1");
			state = Part<PlayerState>();
			// Comparing one tuple checks all five values at once, and a failure shows both tuples.
			Assert.Equal((captain, ship, nuggets, fuel, crew), (state.captain.name, state.ship.name, state.nuggets, state.fuel, state.crew.Count));
			Assert.Equal(Sector.NilsPoint, state.currentSectorData.sector);
			Assert.Equal(card, MessageProgression.instance.CurrentMessage.description);
			Assert.True(QuestManager.instance.IsQuestComplete("AssassinFound"));

			// Retiring and the two swipes finish the game, after which the save file must be gone.
			resumed.Run("call PlayerState.Retire", "swipe left", "swipe left");
			Assert.False(File.Exists(Path.Combine(resumed.DataDir, "game_snapshot.sav")));
			using var fresh = resumed.Restart();
			fresh.Run("wait 1");
			// With no save, the new session starts at the captain choice.
			Assert.Contains("Choose your captain", fresh.Screen());
		}

		[Fact]
		public void AMegaResetLeavesNoSwipeHandlerOfTheOldScene()
		{
			using var session = new Session();
			session.Run("tap", "call SettingsWindow.PerformMegaReset");
			// Reads the private static swipe event by reflection and lists every handler
			// subscribed to it.
			var handlers = ((System.Delegate)typeof(TouchControl).GetField("OnSwipeComplete", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).GetInvocationList();
			// Each target is tested with the UnityEngine.Object truth test, which is false for a
			// destroyed or null object, so no handler of the old scene may remain.
			Assert.All(handlers, handler => Assert.True((Object)handler.Target));
		}
	}
}
