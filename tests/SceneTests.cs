/*
 * Reaches the scene's buttons, windows and values the way a player would, mostly by presses rather
 * than direct calls. ToCaptainChoice chooses the language and plays the tutorial by presses, with
 * seed 3, and the tests then check the ad unlock, faction homes, audio volume, tooltips, ship
 * renaming, and fades and bar moves that are interrupted or lose their parts. Some tests call
 * window methods directly to reach cases that presses cannot set up.
 */
using System.Linq;
using FjordStar.Play;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace FjordStar.Tests
{
	// The scene's buttons, windows and values, reached by presses as a player would.
	public class SceneTests
	{
		static string[] Choose(int times, params string[] after)
		{
			// Each round is swipe left, the confirm button press and the extra commands; Choose(2,
			// "tap") gives six commands.
			return Enumerable.Repeat(new[] { "swipe left", "press confirmButton" }.Concat(after), times).SelectMany(c => c).ToArray();
		}

		// From the launch, with the language and the tutorial chosen by presses, to the captain choice; seed 3.
		static Session ToCaptainChoice()
		{
			var session = new Session(seed: 3);
			// The first language button is pressed instead of calling the window method by index.
			session.Run("tap", "press choiceButtons0");
			session.Run(Choose(13));
			session.Run("wait 6", "call AchievementsRewardWindow.Hide");
			Assert.Contains("regularTitleText: Choose your captain", session.Screen());
			return session;
		}

		[Fact]
		public void AWatchedAdLetsTheBlockedShipThroughOnceAndWithoutAnAdTheErrorShows()
		{
			using var session = ToCaptainChoice();
			session.Run(Choose(2, "tap"));
			// Retiring starts a second adventure, whose ship choice holds a ship of the full
			// version.
			session.Run("call DetailsWindow.ToggleCaptain", "call DetailsWindow.RetireButtonPressed", "press confirmButton", "call AchievementsRewardWindow.Hide");
			session.Run(Choose(2, "tap"));
			Assert.Contains("leftChoiceUI/textAndImageParent/textAndShipModelText: Shield Maiden", session.Screen());
			session.Run(Choose(1));
			Assert.Contains("ChoiceBlockWindow/titleText: Full version only", session.Screen());
			// With no test ad set, the ad cannot be shown and the error popup appears.
			session.Run("press watchAdButton");
			Assert.Contains("AchievementsPopupWindow/description: Cannot show ad. No internet connection.", session.Screen());

			Advertisement.SetTestAd(ShowResult.Finished);
			// The test ad is cleared again even if the press throws, so later tests do not get a
			// watched ad.
			try { session.Run("press watchAdButton"); }
			finally { Advertisement.SetTestAd(null); }
			// A finished ad grants one unlock.
			Assert.True(AdvertisementController.HasUnlockOnce);
			session.Run("press closeButton");
			session.Run(Choose(1));
			Assert.DoesNotContain("ChoiceBlockWindow", session.Screen());
			Assert.Contains("shipObject/shipText: The Beard is your new ship!", session.Screen());
			// Passing the blocked choice uses up the unlock.
			Assert.False(AdvertisementController.HasUnlockOnce);
		}

		[Fact]
		public void TheReputationPageGivesTheFamiliesTheOmegaOutpostAsTheirHome()
		{
			using var session = ToCaptainChoice();
			FactionManager.instance.DiscoverFactionByName(FactionName.ChantarelloFamily);
			FactionManager.instance.DiscoverFactionByName(FactionName.MorelloFamily);
			session.Run("call DetailsWindow.ToggleReputation");
			var homes = session.Screen().Split('\n').Where(l => l.Contains("homeSector")).ToList();
			// Exactly two homes are listed, one for each discovered family.
			Assert.Equal(2, homes.Count);
			Assert.All(homes, home => Assert.EndsWith(": Omega Outpost", home));
		}

		[Fact]
		public void VolumeReachesTheMixerAndIsKeptAfterARestartAndTheAmbiencePlays()
		{
			using var session = new Session();
			Assert.True(((AudioSource)Scene.Get(AudioManager.instance, "ambienceSource")).isPlaying);
			session.Run("call AudioManager.SetMusicVolume 0.3");
			Assert.True(AudioManager.instance.mixer.GetFloat("MusicVolume", out float volume));
			// A slider value of 0.3 must reach the mixer as -56, compared to three decimal places.
			Assert.Equal(-56f, volume, 3);

			using var next = session.Restart();
			Assert.True(AudioManager.instance.mixer.GetFloat("MusicVolume", out volume));
			// The volume is applied again from the kept settings after the restart.
			Assert.Equal(-56f, volume, 3);
		}

		[Fact]
		public void APressedSkillIconShowsItsTooltip()
		{
			using var session = ToCaptainChoice();
			session.Run(Choose(2, "tap"));
			session.Run("call DetailsWindow.ToggleCaptain", "press goodCharacterElements1");
			var screen = session.Screen();
			Assert.Contains("TooltipWindow/titleText: Diplomacy", screen);
			Assert.Contains("TooltipWindow/skillParent/skillText: You are good at negotiating", screen);
		}

		[Fact]
		public void AShipIsRenamedAndAnEmptyNameIsRefused()
		{
			using var session = ToCaptainChoice();
			session.Run(Choose(2, "tap"));
			session.Run("call DetailsWindow.ToggleShip", "call DetailsWindow.SetShipCustomizeOn true", "call ShipCustomizationWindow.ApplyNameChange");
			Assert.Contains("DetailsWindow/titleText: The Boreal Lad", session.Screen());
			// The first apply is made before any text is set, and the old name must stay.
			session.Run("call InputField.set_text Mjolnir", "call ShipCustomizationWindow.ApplyNameChange");
			Assert.Contains("DetailsWindow/titleText: Mjolnir", session.Screen());
		}

		[Fact]
		public void AFadeWhoseCanvasGroupIsGoneEndsWithoutAnError()
		{
			using var session = new Session();
			var controller = new GameObject("fade").AddComponent<CanvasGroupController>();
			// The canvas group is removed before the fade starts.
			Scene.Set(controller, "canvasGroup", null);
			controller.Hide(0.5f);
			session.Run("wait 1");
			// The fade must end without an error and report that it is no longer active.
			Assert.False(controller.IsFadeActive);
		}

		[Fact]
		public void ABarHiddenAtOnceDuringItsMoveStaysHidden()
		{
			using var session = new Session();
			var bar = EngineLoop.AllGameObjects().First(o => o.name == "starmapButtonBarMover").GetComponent<BarMover>();
			bar.Hide(0f);
			// The bar starts hidden and is then moved in over one second.
			bar.Show(true, 1f);
			session.Run("wait 0.5");
			// Hiding at once halfway through the move must stop the move.
			bar.Hide(0f);
			session.Run("wait 1");
			// After the move's time has passed, the bar must still sit at the hidden anchor.
			Assert.Equal(new Vector2(1.05f, 0.8f), ((RectTransform)bar.transform).anchorMin);
		}

		[Fact]
		public void ATextTooltipWithoutASourceReplacesAnOpenSkillTooltip()
		{
			using var session = new Session();
			var window = TooltipManager.instance.window;
			window.ShowBySkill(Skill.Diplomacy, window.transform);
			// The text tooltip is given no source and must replace the skill tooltip that is open.
			window.ShowTitleAndText("Thunder", "Fuel for the warp drive.");
			Assert.Contains("TooltipWindow/onlyTextParent/onlyText: Fuel for the warp drive.", session.Screen());
		}

		[Fact]
		public void AnAilmentSkillTooltipExplainsItsOwnSkill()
		{
			using var session = new Session();
			var window = TooltipManager.instance.window;
			window.ShowBySkill(Skill.Diplomacy, window.transform);
			// The skill text must belong to the ailment's skill, not to the skill of the tooltip
			// shown before.
			window.ShowBySkillAndAilment(Skill.Knowledge, new Ailment(Ailment.AilmentType.Concussion), TooltipManager.instance.transform);
			Assert.Contains("TooltipWindow/skillParent/skillText: Knowledge is used for lore, science and history.", session.Screen());
		}
	}
}
