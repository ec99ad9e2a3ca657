/*
 * Decides whether UI unlock conditions are met and builds their localized text. Each condition is
 * a ConditionType checked against live player state in Game.I. For some types, a restriction
 * arrives as serialized text in the data argument and is read with DeSerialize. CheckConditions
 * requires every listed type to pass. GetConditionLocalization starts from a key built from the
 * type's number and then formats or extends that text per type. ConditionView lets a type be bound
 * to a UI object, its text and its icon in the inspector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using static Assets.Logic.LogicBushido.Data.WarbandData;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UiCondition : ScriptableObject
{
    /// <summary>
    /// Read from the Warband data text. The unit count bounds and the tier-sum limit are all
    /// inclusive.
    /// </summary>
    private class WarbandRestriction
    {
        public int MaxWarpointCount;
        public int MaxUnitCount;
        public int MinUnitCount;
    }

    /// <summary>
    /// Read from the BuyCampaign data text. It holds the campaign id the player must own.
    /// </summary>
    private class BuyRestriction
    {
        public int CampaignId;
    }

    /// <summary>
    /// The numbers are part of the localization keys: Warband = 4 gives "event_condition_04".
    /// Renumbering a value changes which text it shows.
    /// </summary>
    public enum ConditionType
    {
        CompleteTutorial = 1,
        HasArena = 2,
        HasLegendWarband = 3,
        Warband = 4,
        WarbandUnitType = 5,
        BuyCampaign = 6,
    }

    /// <summary>
    /// A null or empty list counts as not met. Otherwise every type must pass. Each is checked
    /// without data, so a type that reads its restriction from data is not met, and the first
    /// failure stops the loop.
    /// </summary>
    public static bool CheckConditions(List<ConditionType> conditionTypes)
    {
        if(conditionTypes == null || conditionTypes.Count == 0)
            return false;

        foreach (ConditionType type in conditionTypes)
        {
            if(!CheckCondition(type))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true only for cases that pass, and any unlisted type is false. Data is turned into
    /// text with ToString before it is deserialized, so it must be the serialized restriction.
    /// </summary>
    public static bool CheckCondition(ConditionType type, object data = null)
    {
        switch (type)
        {
            case ConditionType.CompleteTutorial:
                {
                    // The tutorial is complete when the player's passed missions equal the
                    // campaign's mission count. First throws if either the catalog or the player
                    // lacks the tutorial campaign.
                    int tutorialMissionCount = Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == Game.I.Config.TutorialCampaignId).Missions.Count;

                    return Game.I.Me.Campaigns.First(x => x.CampaignId == Game.I.Config.TutorialCampaignId).PassedMission.Count == tutorialMissionCount;
                }
            case ConditionType.HasArena:
                return Game.I.Me.Arena != null;
            case ConditionType.BuyCampaign:
                {
                    if(data == null)
                        return false;
                    BuyRestriction restr = data.ToString().DeSerialize<BuyRestriction>();

                    // Any player campaign entry with that id counts as bought.
                    return Game.I.Me.Campaigns.Any(x => x.CampaignId == restr.CampaignId);
                }
            case ConditionType.HasLegendWarband:
                return ArenaData.HaveLegendUnitToArena();
            case ConditionType.Warband:
                {
                    if(data == null)
                        return false;
                    WarbandRestriction restr = data.ToString().DeSerialize<WarbandRestriction>();

                    if(Game.I.Me.PVEWarband == null || restr == null)
                        return false;

                    // Warpoints are the sum of each unit's config Tier, found through the player's
                    // army by unique id. Units with tiers 1, 2 and 2 give a count of 3 and 5
                    // points, which pass with a maximum of 4 units, a maximum of 5 points and a
                    // minimum of 3.
                    if(Game.I.Me.PVEWarband.UniqId.Count <= restr.MaxUnitCount &&
                        Game.I.Me.PVEWarband.UniqId.Sum(x => Game.I.Config.Units[Game.I.Me.Army.PlayerUnits[x.UniqId].UnitCode].Tier) <= restr.MaxWarpointCount &&
                        Game.I.Me.PVEWarband.UniqId.Count >= restr.MinUnitCount)
                        return true;
                    else
                        return false;
                }
            case ConditionType.WarbandUnitType:
                {
                    if(data == null)
                        return false;
                    List<string> unitTypes = data.ToString().DeSerialize<List<string>>();
                    if(Game.I.Me.PVEWarband == null)
                        return false;
                    // Every warband unit code must start with one of the listed prefixes. An empty
                    // warband passes, and an empty prefix list fails any non-empty warband.
                    foreach (WarbandUnit uniqId in Game.I.Me.PVEWarband.UniqId)
                    {
                        if(!unitTypes.Any(x => Game.I.Me.Army.PlayerUnits[uniqId.UniqId].UnitCode.StartsWith(x)))
                            return false;
                    }
                }
                // Leaving the switch here reaches the final return true.
                break;
            default:
                return false;
        }
        return true;
    }

    public static string GetConditionLocalization(ConditionType conditionType, object data = null)
    {
        // This is the default text: HasArena (2) uses the key "event_condition_02".
        string text = ("event_condition_" + ((int)conditionType).ToString().PadLeft(2, '0')).GetLocalizationString();

        // Without data, the generic text is returned unchanged.
        if (data != null)
        {
            switch (conditionType)
            {
                case ConditionType.BuyCampaign:
                    {
                        // The campaign id is ignored; one fixed text is used for every campaign.
                        text = "restriction_buy_campaign".GetLocalizationString();
                    }
                    break;
                case ConditionType.Warband:
                    {
                        WarbandRestriction restr = data.ToString().DeSerialize<WarbandRestriction>();
                        if(restr != null)
                        {
                            // The template takes {0} as the maximum unit count and {1} as the
                            // maximum warpoints.
                            text = string.Format(text, restr.MaxUnitCount, restr.MaxWarpointCount);
                        }
                    }
                    break;
                case ConditionType.WarbandUnitType:
                    {
                        // Appends the names of units whose codes match no prefix. The first
                        // mismatch adds ". " and the wrong-units label, and later ones add ", ",
                        // giving "text. label A, B" for two mismatches.
                        StringBuilder stringBuilder = new StringBuilder(text);
                        List<string> unitTypes = data.ToString().DeSerialize<List<string>>();
                        int unitCounter = 0;
                        if(Game.I.Me.PVEWarband == null)
                            return stringBuilder.ToString();
                        foreach (WarbandUnit unit in Game.I.Me.PVEWarband.UniqId)
                        {
                            if(!unitTypes.Any(x => Game.I.Me.Army.PlayerUnits[unit.UniqId].UnitCode.StartsWith(x)))
                            {
                                if(unitCounter > 0)
                                    stringBuilder.Append(", ");
                                else
                                {
                                    stringBuilder.Append(". ");
                                    stringBuilder.Append("event_condition_wrong_units".GetLocalizationString());
                                    stringBuilder.Append(" ");
                                }
                                stringBuilder.Append(Game.I.Config.Units[Game.I.Me.Army.PlayerUnits[unit.UniqId].UnitCode].Name.GetLocalizationString());
                                unitCounter++;
                            }
                        }
                        return stringBuilder.ToString();
                    }
            }
        }

        return text;
    }

    /// <summary>
    /// Serializable, so the inspector can set its fields.
    /// </summary>
    [Serializable]
    public struct ConditionView
    {
        public ConditionType Type;
        public GameObject gameObject;

        public Text Text;

        public Image Icon;
    }
}
