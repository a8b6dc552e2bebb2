/*
 * Tests for how situations are loaded, translated, dealt and priced. Most drive a Session through
 * scripted taps, swipes and calls, then reach into library and player state by reflection.
 * ToBalderossa picks the first language and makes choices until the welcome title shows.
 * ChooseUntil moves play on to a given title, and Deal draws situations again and again. Private
 * fields such as playerState and situationByCategory are read by name through Field, so renaming
 * one breaks these tests at run time, not at compile time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace FjordStar.Tests
{
	public class SituationTests
	{
		/// <summary>
		/// Sent after each swipe so the chosen answer is completed.
		/// </summary>
		const string Confirm = "call MessageProgression.CompleteActiveMessageByConfirmButton";

		// Makes choices (swipe left, confirm) until the screen shows the title, or fails.
		static string ChooseUntil(Session session, string title)
		{
			// Forty rounds bound the search, so a title that never shows ends in a failure with
			// the screen text rather than a hang.
			for (int i = 0; i < 40; i++)
			{
				var screen = session.Screen();
				if (screen.Contains("regularTitleText: " + title)) return screen;
				// A choice block is answered by hiding it and swiping right twice. Any other
				// screen hides the achievements reward window and swipes left.
				if (screen.Contains("ChoiceBlockWindow/titleText")) session.Run("call ChoiceBlockWindow.Hide", "swipe right", "swipe right", Confirm);
				else session.Run("call AchievementsRewardWindow.Hide", "swipe left", Confirm);
			}
			throw new Xunit.Sdk.XunitException("never came: " + title + "\n" + session.Screen());
		}

		static Session ToBalderossa()
		{
			var session = new Session();
			session.Run("tap", "call LanguageChoiceWindow.OnClickedSetToLanguageIndex 0");
			ChooseUntil(session, "Welcome to Balderossa");
			return session;
		}

		static T Field<T>(object target, string name)
		{
			// A wrong name makes GetField return null, and the call then throws
			// NullReferenceException.
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		static List<string> Deal(MessageLibrary library, PlayerState state, int times)
		{
			var titles = new List<string>();
			for (int i = 0; i < times; i++)
			{
				// Before each draw, the cooldown reduction runs as many times as
				// Balance.values.situationCooldown.
				for (int c = 0; c < Balance.values.situationCooldown; c++) library.ReduceCanHappenCooldowns();
				var situation = library.GetRandomSituation(state, false);
				// A null draw adds nothing, so the list can hold fewer than times titles. Only the
				// first language's title is kept.
				if (situation != null) titles.Add(situation.translatedTitle[0]);
			}
			return titles;
		}

		[Fact]
		public void ASituationWithoutCategoryIsLeftOutOfTheCategoriesAndTheOthersAreSorted()
		{
			using var session = new Session();
			var xml = File.ReadAllText(Path.Combine(FjordStar.Play.Scene.DataDir, "situations", "General.xml"));
			var holder = new UnityEngine.GameObject("library");
			// The holder stays inactive while the component is added, so the library's setup runs
			// only on SetActive(true), after xmlFile is set.
			holder.SetActive(false);
			var library = holder.AddComponent<MessageLibrary>();
			// Every Opportunity category tag is stripped, leaving those situations with no
			// category.
			library.xmlFile = new UnityEngine.TextAsset(xml.Replace("<category>Opportunity</category>", ""));
			holder.SetActive(true);
			var byCategory = Field<Dictionary<PotentialSituation.SituationCategory, List<PotentialSituation>>>(library, "situationByCategory");
			Assert.Equal(2, byCategory[PotentialSituation.SituationCategory.Feeling].Count);
		}

		[Fact]
		public void TranslationListsFitFewerLanguages()
		{
			var situation = new PotentialSituation();
			situation.translatedTitle[0].Add("Title");
			situation.ValidateTranslationLists(1);
			Assert.Equal("Title", situation.translatedTitle.Single().Single());
		}

		[Fact]
		public void BalderossaDealsItsSituationsAndAQueuedOneLeadsToItsNextWithItsEffect()
		{
			using var session = ToBalderossa();
			session.Run("swipe left", Confirm, "swipe left", Confirm);
			var balderossa = XDocument.Load(Path.Combine(FjordStar.Play.Scene.DataDir, "situations", "Balderossa.xml"))
				.Descendants("titleStrings").Select(t => (string)t.Element("string")).ToList();
			// Takes the text after "regularTitleText: " on the first screen line that carries it.
			var dealt = session.Screen().Split('\n').First(l => l.Contains("regularTitleText: ")).Split(": ", 2)[1].Trim();
			Assert.Contains(dealt, balderossa);

			session.Run("call MessageProgression.SetNextSituationName StrangeSignal");
			ChooseUntil(session, "A strange signal");
			ChooseUntil(session, "The stranded pod");
			var fuel = Field<PlayerState>(GalaxyLibrary.instance, "playerState").fuel;
			session.Run("swipe right", Confirm);
			Assert.Contains("The pilot flies off towards Balderossa.", session.Screen());
			session.Run("swipe left", Confirm);
			Assert.Contains("fuelText: You lose 5% thunder", session.Screen());
			session.Run("swipe left", Confirm);
			// Fuel read before the pod choice must have fallen by 0.05, compared to three decimal
			// places.
			Assert.Equal(fuel - 0.05f, Field<PlayerState>(GalaxyLibrary.instance, "playerState").fuel, 3);
		}

		[Fact]
		public void CostsShrinkByTheHigherOfBusinessAndDiplomacyUpToTheCap()
		{
			using var session = ToBalderossa();
			var mod = new SkillMod();
			mod[Skill.Business] = 1;
			mod[Skill.Diplomacy] = 2;
			// With Business 1 and Diplomacy 2, a cost of 10 becomes 6. With Diplomacy raised to 5,
			// the cap holds it at 5, half of 10.
			Assert.Equal(6, MessageConverter.ReduceCostBySkills(10, true, true, mod));
			mod[Skill.Diplomacy] = 5;
			Assert.Equal(5, MessageConverter.ReduceCostBySkills(10, false, true, mod)); // capped at maxCostEffectBySkills 0.5

			// The merchant's starmap (3 nuggets, by business) costs less to a business-minded captain.
			var state = Field<PlayerState>(GalaxyLibrary.instance, "playerState");
			var library = GalaxyLibrary.instance.balderossaLibrary;
			state.skillMod[Skill.Business] = 2;
			// With Business 2, the starmap's 3-nugget left choice costs 2.
			Assert.Equal(2, library.GetSituationByName("StarmapMerchant", state).leftChoice.nuggetCost);
		}

		[Fact]
		public void SituationsNeedingCrewOrAQuestStateAreDealtOnlyWhenTheyAreMet()
		{
			using var session = ToBalderossa();
			var state = Field<PlayerState>(GalaxyLibrary.instance, "playerState");
			var julian = GalaxyLibrary.instance.julianStarLibrary;
			// With no crew, 30 draws never give Homesick. One added member makes it come.
			state.crew.Clear();
			Assert.DoesNotContain("Homesick", Deal(julian, state, 30));
			var crew = new Character(Character.Type.CrewMember);
			state.crew.Add(crew);
			Assert.Contains("Homesick", Deal(julian, state, 30));
			var homesick = julian.GetSituationByName("CrewHomesick", state);
			// Both the left choice and the mood effect of the right choice point to that same crew
			// member.
			Assert.Same(crew, homesick.leftChoice.character);
			Assert.Same(crew, homesick.rightChoice.success.effects.OfType<AdventureEffects.AdventureEffectCrewWorsenMood>().Single().character);

			// The Elderwise's call needs its quest not yet on.
			var setter = new QuestSetter { questName = "MainFindEben", setOn = true, on = true };
			setter.UpdateHash();
			QuestManager.instance.RunQuestSetter(setter);
			Assert.DoesNotContain("The Elderwise", Deal(julian, state, 30));
			// The same setter is run again with on set to false, switching the quest off.
			setter.on = false;
			QuestManager.instance.RunQuestSetter(setter);
			Assert.Contains("The Elderwise", Deal(julian, state, 30));

			// Rosetta Morello asks only a captain who has not met the Don.
			var omega = GalaxyLibrary.instance.omegaOutpostLibrary;
			Assert.Contains("Rosetta Morello", Deal(omega, state, 30));
			setter = new QuestSetter { questName = "ChantarelloIntroduced", setOn = true, on = true };
			setter.UpdateHash();
			QuestManager.instance.RunQuestSetter(setter);
			Assert.DoesNotContain("Rosetta Morello", Deal(omega, state, 30));
		}
	}
}
