/*
 * Tracks one token on one hex. The token starts inactive unless asked otherwise, and the first
 * TryToApplyToken call activates it. After that, it is consumed when a unit stands on it and has
 * room for another token card. A win flag also requires units of one owner to hold the hex over
 * consecutive checks, which are counted in _counter. The opt-in JSON fields keep this state, and
 * ReInitView redraws the token from them.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.MapTokens
{
	[JsonObject(MemberSerialization.OptIn)]
	public class MapTokenApplyer
	{
		private const int WinCount = 3;
		


		/// <summary>
		/// Holds the owner id of the last unit seen on the hex, and the number of consecutive
		/// checks that owner has held it.
		/// </summary>
		[JsonProperty]
		private Pair<string, int> _counter = new Pair<string, int>(string.Empty, 0);
		[JsonProperty]
		private Hex _tokenHex;
		[JsonProperty]
		private bool _active;
		[JsonProperty]
		private MapTokenType _tokenType;

		public MapTokenApplyer(Hex hex, MapTokenType type, bool activate = false)
		{
			_tokenHex = hex;
			_active = false;
			_tokenType = type;
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.InitMapToken, _tokenType, _tokenHex, activate);
			_active = activate;
		}

		public MapTokenApplyer()
		{
			
		}

		public Hex GetHex()
		{
			return _tokenHex;
		}

		/// <summary>
		/// Returns true only when the token was applied and should be dropped by the caller. On an
		/// inactive token, the call just activates it and returns false.
		/// </summary>
		public bool TryToApplyToken()
		{
			if (!_active)
			{
				_active = true;
				GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SetTokenActive, _tokenHex);
				return false;
			}
			if (!CanActivate())
			{
				return false;
			}
			Unit unit = GameState.Instance.DynamycMap.GetUnitOnHex(_tokenHex);
			if (unit != null)
			{
				// A unit already holding more than one token card gets a notification instead, and
				// the token stays on the map.
				if (GameState.Instance.CurrentRoom.GetUnitTokenCount(unit.UniqId) > 1)
				{
					GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ShowNotification, unit.UniqId,
						UnitNotificationType.NoPlaceForToken);
				}
				else
				{
					// The card grant and the removal animation are recorded between one
					// StartNewHistory and CloseCurrentHistory pair.
					GameState.Instance.HistoryManager.StartNewHistory(_tokenType, _tokenHex);
					IMapToken token = MapTokenFactory.GetTokenByType(_tokenType);
					token.ApplyToken(unit);
					GameState.Instance.ViewUpdater.AddAnimation(AnimationType.RemoveMapToken, _tokenHex);
					GameState.Instance.HistoryManager.CloseCurrentHistory();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Non-flag tokens pass at once. For a flag, the first sighting of an owner sets the count
		/// to 1, and the next check sets it to 2. The third consecutive check then returns true. An
		/// empty hex resets the count to 0, and a different owner restarts it at 1.
		/// </summary>
		private bool CanActivate()
		{
			if (_tokenType != MapTokenType.WinFlag)
			{
				return true;
			}
			var unit = GameState.Instance.DynamycMap.GetUnitOnHex(_tokenHex);
			if (unit == null)
			{
				_counter.Item2 = 0;
			}
			else
			{
				if (_counter.Item1.Equals(unit.OwnerId))
				{
					if (_counter.Item2 >= 2)
					{
						return true;
					}
					_counter.Item2++;
				}
				else
				{
					_counter.Item2 = 1;
					_counter.Item1 = unit.OwnerId;
				}
			}

			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SetTokenCount, _counter.Item2, _tokenHex);
			return false;
		}

		/// <summary>
		/// Redraws the token and its active state and flag counter through direct view calls rather
		/// than queued animations.
		/// </summary>
		public void ReInitView()
		{
			GameState.Instance.ViewUpdater.InitMapToken(_tokenType, _tokenHex);
			if (_active)
			{
				GameState.Instance.ViewUpdater.SetTokenActive(_tokenHex);
			}
			if (_tokenType == MapTokenType.WinFlag)
			{
				GameState.Instance.ViewUpdater.SetTokenCounter(_counter.Item2, _tokenHex);
			}
		}
	}

}
