/*
 * Base class for actions: it stores the action type and raw payload, and each subclass implements
 * Do. It provides shared helpers. Damage drains Armor before Toughness and records floating-text
 * entries, which ShowFlyText then plays one after another. Moves recalculate abilities around the
 * map update and queue move animations. UnitDie schedules a separate UnitDie action.
 */
namespace Assets.Logic.LogicBushido.Action
{
    using System.Collections.Generic;
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data;
    using Assets.Logic.LogicBushido.Data.Rooms;
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Logic.LogicBushido.Map;
    using Assets.Logic.LogicBushido.Tools;
    using Assets.Logic.LogicBushido.Views;

    public abstract class BushidoAction
	{
		protected ActionServiceParams ASParams;
		
		protected object _data;
		
		protected ActionType _type;
		
		protected List<FlyTextParams> FlyTextParam;
		
		private MapData _map;
		
		public ActionTime Time;
		
		public BushidoAction(ActionType type, object data)
		{
			this._type = type;
			this._data = data;
			this.FlyTextParam = new List<FlyTextParams>();
		}
		
		/// <summary>
		/// Returns the defender id only for UnitShoot, UnitKick and DumbKick payloads. Every other
		/// type, including kick subclasses registered under their own types, gives string.Empty.
		/// </summary>
		public string TryParseTarget()
		{
			if (_type == ActionType.UnitShoot || _type == ActionType.UnitKick || _type == ActionType.DumbKick)
			{
				ActionKickUnit.KickActionParams kickActionParams = Utils.DeSerialize<ActionKickUnit.KickActionParams>(_data);
				return kickActionParams.defenderUnitUniqId;
			}
			return string.Empty;
		}
		
		public abstract void Do();
		
		public void SetActionServiceParams(ActionServiceParams asparams)
		{
			ASParams = asparams;
		}
		
		/// <summary>
		/// The map is fetched from the current room on first use and then cached, so an action
		/// keeps the map it first saw.
		/// </summary>
		protected MapData map
		{
			get
			{
				if (this._map == null)
				{
					this._map = this._currentRoom.GetMap();
				}
				return this._map;
			}
		}
		
		public ActionType ActionType
		{
			get
			{
				return this._type;
			}
		}
		
		protected RoomBushido _currentRoom
		{
			get
			{
				return GameState.Instance.CurrentRoom;
			}
		}
		
		protected virtual void KillUnit(Unit unit)
		{
			unit.Die();
		}
		
		protected virtual void ApplyDamage(Unit unit, int damage)
		{
			this.ApplyDamage(unit, damage, false);
		}
		
		/// <summary>
		/// Death is not applied here; it is queued as a separate UnitDie action through
		/// GameController.
		/// </summary>
		protected virtual void UnitDie(Unit unit)
		{
			var stringParams = new StringParams
			{
				Param = unit.UniqId,
			};
			GameController.ExecuteAction(ActionType.UnitDie, stringParams, null);
		}
		
		/// <summary>
		/// Entries play in the order they were added, each 0.5 seconds after the previous one; for
		/// example, three entries start at 0, 0.5 and 1.0.
		/// </summary>
		protected void ShowFlyText()
		{
			float delay = 0f;
			foreach (FlyTextParams flyTextParams in this.FlyTextParam)
			{
				GameState.Instance.ViewUpdater.AddAnimation(AnimationType.FlyText, flyTextParams.Value, flyTextParams.hex, flyTextParams.type, delay);
				delay += 0.5f;
			}
		}
		
		/// <summary>
		/// Worked cases: Armor 3 taking 2 leaves Armor 1 and shows Armor 2. Armor 2 taking 5 shows
		/// Armor 2 and Health -3, sets Armor to 0 and lowers Toughness by 3. With armorIgnore, 5
		/// damage shows Health -5 and lowers Toughness by 5 without touching Armor.
		/// </summary>
		protected virtual void ApplyDamage(Unit unit, int damage, bool armorIgnore)
		{
			if (damage == 0)
			{
				return;
			}
            GameState.Instance.CurrentRoom.DamageRecieve(unit.OwnerId, damage);
			// The room has already counted the damage at this point, but the unit's stats stay
			// untouched and the amount is stored in AvoidDamage.
			if (unit.HaveEffectWithName("avoiddamage"))
			{
				unit.AvoidDamage = damage;
				return;
			}
			int oldArmor = unit.GetGameStat("Armor");
			int num = oldArmor - damage;
			if (num >= 0 && !armorIgnore)
			{
				unit.ChangeGameStat("Armor", -damage);
				this.FlyTextParam.Add(new FlyTextParams(damage, this.map.GetUnitHex(unit.UniqId), ImageTypeE.Armor));
				return;
			}
			if (oldArmor > 0 && !armorIgnore)
			{
				this.FlyTextParam.Add(new FlyTextParams(oldArmor, this.map.GetUnitHex(unit.UniqId), ImageTypeE.Armor));
			}
			int oldToughness = unit.GetGameStat("Toughness");
			int damage2 = oldToughness + num;
			this.FlyTextParam.Add(new FlyTextParams(armorIgnore ? -damage : num, this.map.GetUnitHex(unit.UniqId), ImageTypeE.Health));
			if (!armorIgnore)
			{
				unit.SetGameStat("Armor", 0);
				unit.ChangeGameStat("Toughness", num);
				return;
			}
			unit.ChangeGameStat("Toughness", -damage);
		}
		
		protected void MakeMoveByAbility(Unit unit, Hex hex)
		{
			this.MakeMoveNoShow(unit, hex);
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.CurrentDirectionMove, new Pair<string, Hex>(unit.UniqId, hex), null, null, null);
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndUnitMove, unit.UniqId, null, null, null);
		}
		
		/// <summary>
		/// Abilities are recomputed from the map both before and after the position change.
		/// </summary>
		protected void MakeMoveNoShow(Unit unit, Hex hex)
		{
			this.map.CalculateAllUnitAbilityes();
			this.map.MoveUnitTo(unit, hex);
			this.map.CalculateAllUnitAbilityes();
		}
		
		protected struct FlyTextParams
		{
			public int Value;
			public Hex hex;
			public ImageTypeE type;
			public FlyTextParams(int value, Hex hex, ImageTypeE type)
			{
				Value = value;
				this.hex = hex;
				this.type = type;
			}
		}

        public enum ActionTime
        {
            Immediately,
            OnDeath,
        }
    }
}
