/*
 * Follows a crew member from recruitment to dismissal or death, and checks the adventure page, the
 * details window and the epitaph after retirement. WithSweyn plays a seeded session to the
 * stranded pod, where the recruit joins, and Retire ends the adventure and returns the final
 * screen text. One test also checks games played and travel, which survive a restart and gate
 * situations until a mega reset clears them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace FjordStar.Tests
{
	public class CrewTests
	{
		const string Confirm = "call MessageProgression.CompleteActiveMessageByConfirmButton";

		static T Find<T>() where T : Component
		{
			// Returns the first live component of type T in creation order; First throws when none
			// exists.
			return EngineLoop.AllGameObjects().Select(o => o.GetComponent<T>()).First(c => c != null);
		}

		static string[] Choose(int times)
		{
			// Each round is swipe left, confirm and tap; times 6 gives 18 commands.
			return Enumerable.Repeat(new[] { "swipe left", Confirm, "tap" }, times).SelectMany(c => c).ToArray();
		}

		// Seed 3: from the launch to the stranded pod, whose pilot Sweyn joins the crew.
		static Session WithSweyn(Session session = null)
		{
			// A caller may pass a running session to continue it; otherwise a new one with seed 3
			// is made.
			session ??= new Session(seed: 3);
			session.Run("tap", "call LanguageChoiceWindow.OnClickedSetToLanguageIndex 0");
			session.Run(Choose(13));
			session.Run("call AchievementsRewardWindow.Hide");
			session.Run(Choose(6));
			// Forcing the pod situation gives a fixed card instead of the seeded deal.
			session.Run("call MessageProgression.SetNextSituationName StrangeSignalPod", "swipe left", Confirm, "swipe left", "tap", "tap");
			Assert.Contains("regularTitleText: The stranded pod", session.Screen());
			session.Run("swipe left", Confirm, "swipe left");
			Assert.Contains("characterText: Crew member Sweyn joins the crew!", session.Screen());
			session.Run("tap");
			return session;
		}

		static string Retire(Session session)
		{
			// Opens the captain details, retires and confirms, so the returned screen holds the
			// epitaph.
			session.Run("call DetailsWindow.ToggleCaptain", "call DetailsWindow.RetireButtonPressed", "press confirmButton");
			return session.Screen();
		}

		[Fact]
		public void RecruitShowsInTheHudAndDetailsThenIsLaidOffAndTheEpitaphNamesThem()
		{
			using var session = WithSweyn();
			// Reads the private array of crew slots on the adventure page.
			var crewVisuals = (Component[])typeof(AdventurePage).GetField("crewVisuals", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Find<AdventurePage>());
			// With one crew member, only the first slot is shown.
			Assert.True(crewVisuals[0].gameObject.activeInHierarchy);
			Assert.False(crewVisuals[1].gameObject.activeInHierarchy);
			session.Run("call DetailsWindow.ToggleCrewMemberByIndex 0");
			Assert.Contains("DetailsWindow/titleText: Sweyn", session.Screen());
			// Laying off brings a talk card that must be answered before the crew member leaves.
			session.Run("call DetailsWindow.LayOffButtonPressed", "press confirmButton", "swipe right", Confirm);
			Assert.Contains("regularTitleText: A talk with Sweyn", session.Screen());
			session.Run("swipe left", Confirm, "swipe left");
			Assert.Contains("characterText: Sweyn was laid off.", session.Screen());
			session.Run("tap");
			Assert.Empty(Find<PlayerState>().crew);
			// The emptied crew must hide the first slot again.
			Assert.False(crewVisuals[0].gameObject.activeInHierarchy);
			Assert.Contains("Sweyn was once a part of your crew but was fired.", Retire(session));
		}

		[Fact]
		public void AKillingWoundOnCrewBringsADeathCardAndTheEpitaphNamesTheDead()
		{
			using var session = WithSweyn();
			var state = Find<PlayerState>();
			// The ailment is applied directly instead of through a card, to reach the death card
			// quickly.
			state.SufferAilmentByType(state.crew[0], Ailment.AilmentType.CutThroat);
			session.Run("call AchievementsRewardWindow.Hide", "swipe right", Confirm);
			Assert.Contains("characterText: Crew member Sweyn died!", session.Screen());
			session.Run("tap");
			Assert.Empty(state.crew);
			Assert.Contains("Sweyn was once a part of your crew but died under your command.", Retire(session));
		}

		[Fact]
		public void GamesPlayedAndTravelSurviveARestartAndGateSituationsUntilAMegaResetClearsThem()
		{
			// A situation that needs one finished game is met only after a game has ended.
			var gated = new PotentialSituation { gamesNeeded = 1 };
			var session = QuestTests.ToJulianStar();
			session.Run("swipe left", "tap");
			Assert.Contains("regularTitleText: Welcome to Julian Star", session.Screen());
			var state = Find<PlayerState>();
			Assert.False(gated.RequirementsMet(state));
			// Killing the captain ends the game so that it counts as played.
			state.SufferAilmentByType(state.captain, Ailment.AilmentType.CutThroat);
			session.Run("call AchievementsRewardWindow.Hide", "swipe right", Confirm);
			Assert.Contains("characterText: You died!", session.Screen());
			session.Run("tap");
			Assert.Contains("regularTitleText: Well played", session.Screen());
			// The reassigned session is the restarted one; it is the one the later calls use.
			session = session.Restart();
			Assert.Equal(1, SaveData.GamesPlayed);
			Assert.True(SaveData.data.hasTravelled);
			// The counter saved by the first game now lets the gated situation through.
			Assert.True(gated.RequirementsMet(Find<PlayerState>()));
			session.Run("call SettingsWindow.PerformMegaReset");
			Assert.False(gated.RequirementsMet(Find<PlayerState>()));
			session = session.Restart();
			// After the mega reset and another restart, both the counter and the travel flag are
			// back to their start values.
			Assert.Equal(0, SaveData.GamesPlayed);
			Assert.False(SaveData.data.hasTravelled);
			session.Dispose();
		}

		[Fact]
		public void TheHealthWindowShownAgainInOneFrameKeepsAVisualForEachAilment()
		{
			using var session = new Session();
			var health = Find<CharacterHealthWindow>();
			var character = new Character(Character.Type.CrewMember);
			// Two ailments of the same type must give two visuals.
			character.ailments.AddRange(new[] { new Ailment(Ailment.AilmentType.Bruising), new Ailment(Ailment.AilmentType.Bruising) });
			health.Show(character);
			session.Run("wait 1");
			character.ailments.RemoveAt(0);
			// The window is shown twice more within the same frame, first with one ailment and
			// then with none.
			health.Show(character);
			character.ailments.Clear();
			health.Show(character);
			session.Run("wait 1");
			// After a frame passes, no ailment visual may remain under the parent.
			Assert.Equal(0, ((Transform)FjordStar.Play.Scene.Get(health, "ailmentsParent")).childCount);
		}
	}
}
