/*
 * Fills a unit card for the finish-battle screen from the live map. Init builds a UnitDynamicData
 * from the unit's code, room quality and experience, and applies owner colours through the base
 * Init. For a dead unit it shows the death marker and Tier × WarpointExperienceRatio; for example,
 * tier 3 with ratio 10 shows 30.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class FinishBattleUnitController : UnitViewController
    {
        public GameObject AnimationRoot;
        public Image LevelUp;
        public CanvasGroup LevelUpGroup;
        public GameObject IsDeath;

        public Text ExpCount;

        public void Init(string unitId)
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(unitId);
            var dynamic = new UnitDynamicData { UnitCode = unit.UnitCode, Quality = GameState.Instance.CurrentRoom.GetUnitQuality(unitId), Experience = unit.Experience };
            var colors = GameState.Instance.CurrentRoom.GetUnitColors(unit.OwnerId);
            base.Init(dynamic, colors);
            if (!unit.IsLive)
            {
                IsDeath.SetActive(true);
                ExpCount.text = (unit.Tier*Game.I.Config.WarpointExperienceRatio).ToString();
            }

        }
    }
}
