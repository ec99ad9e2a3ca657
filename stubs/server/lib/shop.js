// The game server's stand-in: the shop and the collection. Prices, booster kinds, craft
// costs and the units and cards a pack may hold come from data/ (ConfigData); coins, dust, the
// army, the inventory and the warbands are the stored profile's.
//
// meta: BuyBooster {BoosterId, TypePurchase} (coins only) -> PlayerBuyBooster {Coins: the price,
//         Boosters: the inventory's packs, Campaigns (campaign boosters), BoosterId}; each pack
//         bought is one inventory entry with its own id, holding Count items;
//       ActivateBooster (pack id) -> PlayerActivatedBooster {Items: ShopItemData[], BoosterId};
//       SellGameItem {ItemId, Type} -> GameItemSold {ItemId, Coins: new total, Type};
//       BreakGameItem {ItemId, Type} -> GameItemBroke {ItemId, Dust: new total, Type};
//       SellCollection {ItemIds, Type} -> CollectionSold {ItemIds, Coins: new total, Type};
//       SellExtraCards {CardsForSell} -> SellExtraCards {Dust: gained, CardsDeleted, Warbands,
//         PVEWarband, ArenaWarband};
//       CraftUnit {UnitCode, Quality} -> PlayerCraftUnit {NewUnit, Dust: new total};
//       CraftCard {CardCode} -> PlayerCraftCard {cardId, cardCode, Dust: new total};
//       OpenChest (chest id) -> ChestOpened {Rewards, Experience} (rewards already stored).
// A sold or broken item leaves every warband. A request the profile cannot pay for, or naming
// what it does not own, is refused (logged, not answered).
'use strict';
const { newId } = require('./store');
const {
  QUALITY_NAMES, refuse, accountOf, unitLevel, byQuality, newUnit, dropFromWarbands, addExperience, progressQuests,
} = require('./profile');

// The stand-in's own rules where the static data gives none: items in one pack, the odds of a
// unit's quality in a pack (weights for Common, Rare, Epic, Legend), and what each chest type holds.
const PACK_ITEMS = { 0: 3, 1: 5 };
const PACK_QUALITY_WEIGHTS = [[2, 70], [3, 20], [4, 8], [5, 2]];
const CHEST_CONTENTS = {
  chest_wood: { Coins: 50, Dust: 20, Experience: 20, Cards: 1 },
};

const BOOSTER = { Unit: 0, Order: 1, Campaign: 2 };
const ITEM = { UNIT: 0, CARD: 1 };
const REWARD = { UNIT: 0, CARD: 1 };
const CHEST_REWARD = { Coins: 0, Experience: 1, Paint: 2, Kamon: 3, Booster: 4, Unit: 5, Card: 6, Dust: 7 };
const QUEST_CRAFT = 17;
const BY_COINS = 1;
// Boosters of campaigns sit this many places after the campaign's id (CampaignCardController).
const CAMPAIGN_BOOSTER_OFFSET = 6;

function pick(list) {
  return list[Math.floor(Math.random() * list.length)];
}

function pickQuality() {
  const total = PACK_QUALITY_WEIGHTS.reduce((sum, [, weight]) => sum + weight, 0);
  let roll = Math.random() * total;
  for (const [quality, weight] of PACK_QUALITY_WEIGHTS) {
    roll -= weight;
    if (roll < 0) return quality;
  }
  return PACK_QUALITY_WEIGHTS[0][0];
}

/** Unit codes a pack may hold, and order cards (the cards that are not a unit's own). */
function boosterUnits(config) {
  return Object.keys(config.Units || {}).filter(code => !config.Units[code].IgnoreForBooster);
}

function orderCards(config) {
  return Object.keys(config.Cards || {}).filter(code => !config.Cards[code].IsUnitCard);
}

/** One pack for the inventory (BoosterData) of a booster of the static data. */
function pack(booster) {
  return {
    id: newId('b'),
    Count: PACK_ITEMS[booster.BoosterType] || 1,
    BoosterType: booster.BoosterType,
    Cost: booster.Cost,
    PurchaseId: booster.PurchaseId,
  };
}

module.exports = function shop(server) {
  const { store } = server;
  const config = () => server.data.static.ConfigData;

  /** Sell price (coins) and break price (dust) of an owned unit or card, from ConfigData. */
  function unitSellPrice(unit) {
    if (!config().Units[unit.UnitCode]) return undefined;
    const table = config().UnitSellPrice[QUALITY_NAMES[unit.Quality]];
    const price = table && table[unitLevel(config(), unit)];
    return typeof price === 'number' ? price : undefined;
  }

  function unitBreakPrice(unit) {
    if (!config().Units[unit.UnitCode]) return undefined;
    const tier = config().Units[unit.UnitCode].Tier;
    const base = byQuality(config().UnitBreakPrice[tier], unit.Quality);
    const coef = byQuality(config().UnitBreakLevelCoef, unit.Quality);
    return base === undefined || coef === undefined ? undefined : base + coef * unitLevel(config(), unit);
  }

  function cardPrice(table, code) {
    const card = config().Cards[code];
    return card ? byQuality(table, card.Quality) : undefined;
  }

  /** The price of each item (undefined when not owned or not priced). */
  function prices(profile, type, ids, unitPrice, cardTable) {
    const army = profile.Army;
    return ids.map(id => {
      if (type === ITEM.UNIT) return army.PlayerUnits[id] ? unitPrice(army.PlayerUnits[id]) : undefined;
      if (type === ITEM.CARD) return army.PlayerCards[id] !== undefined ? cardPrice(cardTable, army.PlayerCards[id]) : undefined;
      return undefined;
    });
  }

  function removeItems(profile, type, ids) {
    const army = profile.Army;
    for (const id of ids) {
      if (type === ITEM.UNIT) delete army.PlayerUnits[id];
      else delete army.PlayerCards[id];
    }
    dropFromWarbands(profile, ids);
  }

  function validIds(ids) {
    return Array.isArray(ids) && ids.length > 0 && ids.every(id => typeof id === 'string') && new Set(ids).size === ids.length;
  }

  /** Counts a quest condition the server itself sees, and tells the client (QuestData) when a quest counted it. */
  function questCondition(ctx, profile, type) {
    const info = progressQuests(server.data.static, profile, [{ Type: type, ConditionCount: 1 }]);
    if (info) ctx.send('QuestData', info);
  }

  // ---- boosters ----
  server.on('meta', 'BuyBooster', (ctx, request) => {
    const account = accountOf(ctx, 'BuyBooster');
    if (!account || !request) return;
    const profile = account.profile;
    const index = config().Boosters.findIndex(b => b.id === request.BoosterId);
    const booster = config().Boosters[index];
    if (!booster) return refuse(ctx, 'BuyBooster', `no booster ${request.BoosterId}`);
    if (request.TypePurchase !== BY_COINS) return refuse(ctx, 'BuyBooster', 'only coins are taken here');
    const price = booster.Cost.Coins;
    if (!(price >= 0)) return refuse(ctx, 'BuyBooster', `${booster.id} is not sold for coins`);
    if (profile.Coins < price) return refuse(ctx, 'BuyBooster', 'not enough coins');

    let campaigns = null;
    if (booster.BoosterType === BOOSTER.Campaign) {
      const campaignId = index - CAMPAIGN_BOOSTER_OFFSET;
      if (profile.Campaigns.some(c => c.CampaignId === campaignId)) return refuse(ctx, 'BuyBooster', 'campaign already owned');
      profile.Campaigns.push({ CampaignId: campaignId, PassedMission: [], PassedDificulty: [], States: {} });
      campaigns = profile.Campaigns;
    } else {
      for (let i = 0; i < booster.Count; i++) profile.Inventory.Boosters.push(pack(booster));
    }
    profile.Coins -= price;
    store.save();
    ctx.send('PlayerBuyBooster', { Coins: price, Boosters: profile.Inventory.Boosters, Campaigns: campaigns, BoosterId: booster.id });
  });

  server.on('meta', 'ActivateBooster', (ctx, packId) => {
    const account = accountOf(ctx, 'ActivateBooster');
    if (!account) return;
    const profile = account.profile;
    const index = profile.Inventory.Boosters.findIndex(b => b.id === packId);
    if (index < 0) return refuse(ctx, 'ActivateBooster', `no pack ${packId}`);
    const opened = profile.Inventory.Boosters[index];
    const items = [];
    if (opened.BoosterType === BOOSTER.Unit) {
      const codes = boosterUnits(config());
      for (let i = 0; i < opened.Count && codes.length > 0; i++) {
        const unit = newUnit(pick(codes), pickQuality());
        profile.Army.PlayerUnits[unit.UniqId] = unit;
        items.push({ Rarity: 0, Type: REWARD.UNIT, Data: { Code: unit.UnitCode, Quality: unit.Quality }, Id: unit.UniqId });
      }
    } else if (opened.BoosterType === BOOSTER.Order) {
      const codes = orderCards(config());
      for (let i = 0; i < opened.Count && codes.length > 0; i++) {
        const code = pick(codes);
        const id = newId('c');
        profile.Army.PlayerCards[id] = code;
        items.push({ Rarity: 0, Type: REWARD.CARD, Data: { Code: code, Quality: config().Cards[code].Quality }, Id: id });
      }
    } else {
      return refuse(ctx, 'ActivateBooster', `a pack of type ${opened.BoosterType} does not open`);
    }
    profile.Inventory.Boosters.splice(index, 1);
    store.save();
    ctx.send('PlayerActivatedBooster', { Items: items, BoosterId: opened.id });
  });

  // ---- selling and breaking ----
  server.on('meta', 'SellGameItem', (ctx, request) => {
    const account = accountOf(ctx, 'SellGameItem');
    if (!account || !request) return;
    const profile = account.profile;
    const [price] = prices(profile, request.Type, [request.ItemId], unitSellPrice, config().CardSellPrice);
    if (price === undefined) return refuse(ctx, 'SellGameItem', `cannot sell ${request.ItemId}`);
    removeItems(profile, request.Type, [request.ItemId]);
    profile.Coins += price;
    store.save();
    ctx.send('GameItemSold', { ItemId: request.ItemId, Coins: profile.Coins, Type: request.Type });
  });

  server.on('meta', 'BreakGameItem', (ctx, request) => {
    const account = accountOf(ctx, 'BreakGameItem');
    if (!account || !request) return;
    const profile = account.profile;
    const [dust] = prices(profile, request.Type, [request.ItemId], unitBreakPrice, config().CardBreakPrice);
    if (dust === undefined) return refuse(ctx, 'BreakGameItem', `cannot break ${request.ItemId}`);
    removeItems(profile, request.Type, [request.ItemId]);
    profile.Dust += dust;
    store.save();
    ctx.send('GameItemBroke', { ItemId: request.ItemId, Dust: profile.Dust, Type: request.Type });
  });

  server.on('meta', 'SellCollection', (ctx, request) => {
    const account = accountOf(ctx, 'SellCollection');
    if (!account || !request || !validIds(request.ItemIds)) return;
    const profile = account.profile;
    const each = prices(profile, request.Type, request.ItemIds, unitSellPrice, config().CardSellPrice);
    if (each.includes(undefined)) return refuse(ctx, 'SellCollection', 'an item is not owned or has no price');
    removeItems(profile, request.Type, request.ItemIds);
    profile.Coins += each.reduce((sum, p) => sum + p, 0);
    store.save();
    ctx.send('CollectionSold', { ItemIds: request.ItemIds, Coins: profile.Coins, Type: request.Type });
  });

  server.on('meta', 'SellExtraCards', (ctx, request) => {
    const account = accountOf(ctx, 'SellExtraCards');
    if (!account || !request || !validIds(request.CardsForSell)) return;
    const profile = account.profile;
    const each = prices(profile, ITEM.CARD, request.CardsForSell, null, config().CardBreakPrice);
    if (each.includes(undefined)) return refuse(ctx, 'SellExtraCards', 'a card is not owned or has no price');
    removeItems(profile, ITEM.CARD, request.CardsForSell);
    const dust = each.reduce((sum, p) => sum + p, 0);
    profile.Dust += dust;
    store.save();
    ctx.send('SellExtraCards', {
      Dust: dust,
      CardsDeleted: request.CardsForSell,
      Warbands: profile.Warbands.Items,
      PVEWarband: profile.PVEWarband,
      ArenaWarband: profile.ArenaWarband,
    });
  });

  // ---- crafting ----
  server.on('meta', 'CraftUnit', (ctx, request) => {
    const account = accountOf(ctx, 'CraftUnit');
    if (!account || !request) return;
    const profile = account.profile;
    const unit = config().Units[request.UnitCode];
    const cost = unit && byQuality(config().UnitCraftPrice[unit.Tier], request.Quality);
    if (cost === undefined) return refuse(ctx, 'CraftUnit', `no craft price for ${request.UnitCode} of quality ${request.Quality}`);
    if (profile.Dust < cost) return refuse(ctx, 'CraftUnit', 'not enough dust');
    const crafted = newUnit(request.UnitCode, request.Quality);
    profile.Army.PlayerUnits[crafted.UniqId] = crafted;
    profile.Dust -= cost;
    store.save();
    ctx.send('PlayerCraftUnit', { NewUnit: crafted, Dust: profile.Dust });
    questCondition(ctx, profile, QUEST_CRAFT);
    store.save();
  });

  server.on('meta', 'CraftCard', (ctx, request) => {
    const account = accountOf(ctx, 'CraftCard');
    if (!account || !request) return;
    const profile = account.profile;
    const card = config().Cards[request.CardCode];
    const cost = card && !card.IsUnitCard ? byQuality(config().CardCraftPrice, card.Quality) : undefined;
    if (cost === undefined) return refuse(ctx, 'CraftCard', `${request.CardCode} is not crafted`);
    if (profile.Dust < cost) return refuse(ctx, 'CraftCard', 'not enough dust');
    const id = newId('c');
    profile.Army.PlayerCards[id] = request.CardCode;
    profile.Dust -= cost;
    store.save();
    ctx.send('PlayerCraftCard', { cardId: id, cardCode: request.CardCode, Dust: profile.Dust });
    questCondition(ctx, profile, QUEST_CRAFT);
    store.save();
  });

  // ---- chests ----
  server.on('meta', 'OpenChest', (ctx, chestId) => {
    const account = accountOf(ctx, 'OpenChest');
    if (!account) return;
    const profile = account.profile;
    const chests = profile.Inventory.Chests;
    if (typeof chestId !== 'string' || !Object.prototype.hasOwnProperty.call(chests, chestId)) {
      return refuse(ctx, 'OpenChest', `no chest ${chestId}`);
    }
    const contents = CHEST_CONTENTS[chests[chestId]] || {};
    delete chests[chestId];
    const rewards = [];
    let experience = null;
    if (contents.Coins) {
      profile.Coins += contents.Coins;
      rewards.push({ Type: CHEST_REWARD.Coins, Data: contents.Coins, Combined: -1 });
    }
    if (contents.Dust) {
      profile.Dust += contents.Dust;
      rewards.push({ Type: CHEST_REWARD.Dust, Data: contents.Dust, Combined: -1 });
    }
    if (contents.Experience) {
      experience = addExperience(config(), profile, contents.Experience);
      rewards.push({ Type: CHEST_REWARD.Experience, Data: contents.Experience, Combined: -1 });
    }
    const codes = orderCards(config());
    for (let i = 0; i < (contents.Cards || 0) && codes.length > 0; i++) {
      const code = pick(codes);
      const id = newId('c');
      profile.Army.PlayerCards[id] = code;
      rewards.push({ Type: CHEST_REWARD.Card, Data: { CardId: id, CardCode: code }, Combined: -1 });
    }
    store.save();
    ctx.send('ChestOpened', { Rewards: rewards, Experience: experience });
  });
};
