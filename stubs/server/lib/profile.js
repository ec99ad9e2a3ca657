// The game server's stand-in: what the lobby modules share about a stored profile (the account's
// PlayerData): the logged-in account, unit levels, prices by quality, new units, warband clean-up,
// player experience and daily quest progress, all worked out from data/ (StaticData.json).
'use strict';
const { newId } = require('./store');

/** Quality (Assets.Logic.LogicBushido.Data.Units.Quality) by number, as the price tables name it. */
const QUALITY_NAMES = { 2: 'Common', 3: 'Rare', 4: 'Epic', 5: 'Legend' };

function log(ctx, text) {
  ctx.server.log(`[${ctx.role} ${ctx.socket.id.slice(0, 6)}] ${text}`);
}

/** Logs why a request is not answered. */
function refuse(ctx, event, why) {
  log(ctx, `${event} refused: ${why}`);
}

/** The account this socket logged in with; null (and a refusal logged) before login. */
function accountOf(ctx, event) {
  const account = ctx.account();
  if (!account) refuse(ctx, event, 'not logged in');
  return account;
}

/** UnitDynamicData.Level: the last level of the unit's tier whose threshold its experience reaches, at most its quality. */
function unitLevel(config, unit) {
  const table = config.UnitLevelingInfo[config.Units[unit.UnitCode].Tier].ExpNeedForLevel;
  let level = 0;
  for (const [key, need] of Object.entries(table)) {
    if (need <= unit.Experience) level = Number(key);
  }
  return Math.min(level, unit.Quality);
}

/** A price table's entry for a quality number (tables are keyed by the quality's name). */
function byQuality(table, quality) {
  const price = table && table[QUALITY_NAMES[quality]];
  return typeof price === 'number' ? price : undefined;
}

/** A new UnitDynamicData with its own id. */
function newUnit(code, quality) {
  return {
    UnitExtraStats: {},
    _addedUnitAbilities: [],
    Experience: 0,
    Quality: quality,
    UniqId: newId('u'),
    UnitCode: code,
    Viewed: false,
    Position: 0,
  };
}

/** Every warband of the profile: the skirmish ones, the arena one and the campaign one. */
function warbandsOf(profile) {
  return [...((profile.Warbands || {}).Items || []), profile.ArenaWarband, profile.PVEWarband].filter(Boolean);
}

/** Takes units or cards that left the army out of every warband. */
function dropFromWarbands(profile, ids) {
  const gone = new Set(ids);
  for (const warband of warbandsOf(profile)) {
    warband.UniqId = (warband.UniqId || []).filter(slot => !gone.has(slot.UniqId));
    warband.Cards = (warband.Cards || []).filter(id => !gone.has(id));
    for (const id of ids) if (warband.Positions) delete warband.Positions[id];
  }
}

/**
 * Adds player experience (EndBattleLevelUpData): each level's Experience (Account.Levels) is what
 * it takes to reach the next; a new level brings its Reward's coins and chest. Returns
 * {Level, Experience, Coins, Chests} with the coins and chests the level-ups gave.
 */
function addExperience(config, profile, amount) {
  const account = config.Account;
  const result = { Level: profile.Level, Experience: profile.Experience + amount, Coins: 0, Chests: {} };
  while (result.Level < account.MaxLevel && result.Experience >= account.Levels[result.Level].Experience) {
    result.Experience -= account.Levels[result.Level].Experience;
    result.Level++;
    const reward = account.Levels[result.Level].Reward || {};
    result.Coins += reward.Coins || 0;
    if (reward.ChestId) result.Chests[newId('h')] = reward.ChestId;
  }
  if (result.Level >= account.MaxLevel) {
    result.Experience = Math.min(result.Experience, account.Levels[result.Level].Experience);
  }
  profile.Level = result.Level;
  profile.Experience = result.Experience;
  profile.Coins += result.Coins;
  Object.assign(profile.Inventory.Chests, result.Chests);
  return result;
}

/**
 * Counts quest conditions ([{Type, ConditionCount}], QuestConditionType numbers) on the player's
 * current daily quests (QuestData.QuestsList gives each quest's condition, count and coin
 * reward). A quest that reaches its count is completed: its reward is paid and its slot waits
 * for the next quest. Returns the QuestUpdateInfo the client reads, or null when no quest counts
 * any of these conditions.
 */
function progressQuests(staticData, profile, conditions) {
  const list = (staticData.QuestData || {}).QuestsList || [];
  const info = {
    CurrentQuests: { ReplaceDate: profile.LastDailyQuestReplaceDate, Quests: profile.Quests || [] },
    CompletedQuests: [],
    Coins: 0,
  };
  let counted = false;
  for (const quest of profile.Quests || []) {
    const current = quest.Current;
    const rule = current && list.find(q => q.QuestId === current.QuestId);
    if (!rule) continue;
    const count = (conditions || [])
      .filter(c => c && c.Type === rule.ConditionType)
      .reduce((sum, c) => sum + (Number(c.ConditionCount) || 0), 0);
    if (count <= 0) continue;
    counted = true;
    current.ConditionCounter = Math.min(current.ConditionCounter + count, rule.CounterToComplete);
    if (current.ConditionCounter >= rule.CounterToComplete) {
      info.CompletedQuests.push(rule.QuestId);
      if (rule.RewardType === 0) info.Coins += rule.RewardData;
      quest.LastQuestId = rule.QuestId;
      quest.Current = null;
    }
  }
  if (!counted) return null;
  profile.Coins += info.Coins;
  return info;
}

module.exports = {
  QUALITY_NAMES, log, refuse, accountOf, unitLevel, byQuality, newUnit, warbandsOf, dropFromWarbands,
  addExperience, progressQuests,
};
