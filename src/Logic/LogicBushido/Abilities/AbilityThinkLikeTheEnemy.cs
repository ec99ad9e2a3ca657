using Assets.Logic.LogicBushido.Core;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Думать как враг.
    ///     Когда этот юнит умер, возьмите случайную карту из колоды соперника.
    ///     Эта карта добавляется к вашей колоде заказов как циклическая карта. Используйте и выбрасывайте её как обычно.
    /// </summary>
    public class AbilityThinkLikeTheEnemy : AbilityInstant
    {
        /// <summary>
        /// Copies one random card from the enemy deck into this owner's deck.
        /// </summary>
        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            var enemyDeck = GameState.Instance.CurrentRoom.GetEnemyDeck(unit.OwnerId);
            var cards = new List<Data.Cards.Card> {enemyDeck.GetRandomCard()};

            var deck = GameState.Instance.CurrentRoom.GetDeck(unit.OwnerId);
            foreach (var card in cards)
            {
                // The copy keeps the StaticId but appends the turn number to the UniqId, so copies
                // taken on different turns get distinct ids.
                deck.Add(new Data.Cards.Card(card.StaticId, card.UniqId + GameState.Instance.CurrentRoom.TurnNo));
            }
        }
    }
}
