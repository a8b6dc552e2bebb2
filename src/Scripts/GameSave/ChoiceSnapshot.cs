using CardMessages;
using System;
using System.Collections.Generic;

namespace GameSave
{
    [Serializable]
    public class ChoiceSnapshot
    {
        public ChoiceDifficulty difficulty;
        public ScreenEffects.EffectType[] screenEffects;
        public string title;
        public string choiceText;
        public int nuggetCost;
        public bool nuggetCostOnlyOnSuccess;
        public float thunderCost;
        public bool thunderCostOnlyOnSuccess;
        public bool locked;
        public SkillState skillState;
        public Skill[] skills;
        public bool lightFail;
        public bool toughFail;
        CharacterSelect characterSelect;
        public CharacterSnapshot newCharacter;
        ShipSelect shipSelect;
        public ShipSnapshot newShip;

        public string[] translatedTitle;
        public string[] translatedChoiceText;

        public ResultSnapshot success;
        public ResultSnapshot fail;

        public ChoiceSnapshot()
        {
        }

        public static ChoiceSnapshot Set(CardMessage.MessageChoice choice, PlayerState playerState, FactionManager factionManager)
        {
            var result = new ChoiceSnapshot();
            result.difficulty = choice.difficulty;
            result.screenEffects = choice.screenEffects.ToArray();
            result.title = choice.title;
            result.choiceText = choice.choiceText;
            result.nuggetCost = choice.nuggetCost;
            result.nuggetCostOnlyOnSuccess = choice.nuggetCostOnlyOnSuccess;
            result.thunderCost = choice.thunderCost;
            result.thunderCostOnlyOnSuccess = choice.thunderCostOnlyOnSuccess;
            result.locked = choice.locked;
            result.skillState = choice.skillState;
            result.skills = choice.skills.ToArray();
            result.lightFail = choice.lightFail;
            result.toughFail = choice.toughFail;
            result.characterSelect = SnapshotUtilities.GetCharacterSelection(choice.character, playerState);
            result.newCharacter = (result.characterSelect == CharacterSelect.None) ? CharacterSnapshot.Set(choice.character) : null;
            result.shipSelect = SnapshotUtilities.GetShipSelection(choice.ship, playerState);
            result.newShip = (result.shipSelect == ShipSelect.None) ? ShipSnapshot.Set(choice.ship) : null;
            result.translatedTitle = choice.translatedTitle;
            result.translatedChoiceText = choice.translatedChoiceText;

            result.success = ResultSnapshot.Set(choice.success, playerState, factionManager);
            result.fail = ResultSnapshot.Set(choice.fail, playerState, factionManager);
            return result;
        }

        public void DumpTo(CardMessage.MessageChoice choice, PlayerState playerState, FactionManager factionManager)
        {
            choice.difficulty = difficulty;
            choice.screenEffects = new List<ScreenEffects.EffectType>(screenEffects);
            choice.title = title;
            choice.choiceText = choiceText;
            choice.nuggetCost = nuggetCost;
            choice.nuggetCostOnlyOnSuccess = nuggetCostOnlyOnSuccess;
            choice.thunderCost = thunderCost;
            choice.thunderCostOnlyOnSuccess = thunderCostOnlyOnSuccess;
            choice.locked = locked;
            choice.skillState = skillState;
            choice.skills = new List<Skill>(skills);
            choice.lightFail = lightFail;
            choice.toughFail = toughFail;
            choice.character = SnapshotUtilities.GetCharacterFromSnapshot(characterSelect, newCharacter, playerState);
            choice.ship = SnapshotUtilities.GetShipFromSnapshot(shipSelect, newShip, playerState);
            choice.translatedTitle = translatedTitle;
            choice.translatedChoiceText = translatedChoiceText;

            success.DumpTo(choice.success, playerState, factionManager);
            fail.DumpTo(choice.fail, playerState, factionManager);
        }
    }
}
