// The game server's stand-in: the lobby's requests on the stored profile: warbands, name,
// kamon, settings, daily quests, arena entry, achievements and reviews. Limits, quests, the arena
// fee and achievement rewards come from data/ (StaticData.json).
//
// meta: SaveWarbandUnits {WarbandId, WarbandType, Units} -> OnSaveWarbandUnits {WarbandId, Units};
//       SaveWarbandCards {WarbandId, WarbandType, Cards} -> OnSaveWarbandCards {WarbandId, Cards};
//       SaveWarbandPaints {WarbandId, WarbandType, Paints} -> OnSaveWarbandPaint {WarbandId, Paints}
//         (WarbandType: 0 skirmish, Warbands.Items[WarbandId]; 1 arena; 2 campaign);
//       SwitchWarband (index) -> OnSwitchWarband (index);
//       SetName (name) -> OnSetName (name); SetKamon (PlayerKamonData); SaveGameSettings (GameSettings);
//       ReplaceQuest {QuestId} -> OnReplaceQuest {ReplaceDate, Quests}: another quest of its type,
//         once every 12 hours, for types that may be replaced;
//       UserCheckQuestConditions {QuestConditions} -> QuestData (QuestUpdateInfo) when a quest counts them;
//       BuyArena -> EnterOnArena {Coins: new total, ArenaData} (the entrance fee; one run at a time);
//       ChangeAchievementStats (AchievementStats) -> AchievementProgressSaved;
//       UnlockAchievement {AchievementIds} -> AchievementReward [{Coins, AchievementId}] (once each);
//       SendReview {subject, message, system}: kept in the store's "reviews".
// Units, cards, paints and kamons must be the player's own; a request that breaks a rule is
// refused (logged, not answered).
'use strict';
const { refuse, accountOf, progressQuests } = require('./profile');

const WARBAND = { Skirmish: 0, Arena: 1, Campaign: 2 };
const QUEST_ENTER_ARENA = 14;
const REPLACE_HOURS = 12;

function isInt(value) {
  return Number.isInteger(value);
}

function distinctStrings(list) {
  return Array.isArray(list) && list.every(x => typeof x === 'string') && new Set(list).size === list.length;
}

module.exports = function lobby(server) {
  const { store } = server;
  const staticData = () => server.data.static;

  /** The warband a save names: a skirmish one by its index, or the arena or campaign one. */
  function warbandOf(profile, request) {
    switch (request.WarbandType) {
      case WARBAND.Skirmish: return isInt(request.WarbandId) ? profile.Warbands.Items[request.WarbandId] : undefined;
      case WARBAND.Arena: return profile.ArenaWarband;
      case WARBAND.Campaign: return profile.PVEWarband;
      default: return undefined;
    }
  }

  function saveWarband(event, check, apply) {
    server.on('meta', event, (ctx, request) => {
      const account = accountOf(ctx, event);
      if (!account || !request) return;
      const profile = account.profile;
      const warband = warbandOf(profile, request);
      if (!warband) return refuse(ctx, event, `no warband ${request.WarbandType}/${request.WarbandId}`);
      const why = check(profile, request);
      if (why) return refuse(ctx, event, why);
      const reply = apply(warband, request);
      store.save();
      ctx.send(reply.event, Object.assign({ WarbandId: request.WarbandId }, reply.value));
    });
  }

  // ---- warbands ----
  saveWarband('SaveWarbandUnits',
    (profile, { Units }) => {
      if (!Array.isArray(Units) || !Units.every(u => u && typeof u.UniqId === 'string' && isInt(u.Position))) return 'units unreadable';
      if (!distinctStrings(Units.map(u => u.UniqId))) return 'a unit twice';
      const stranger = Units.find(u => !profile.Army.PlayerUnits[u.UniqId]);
      return stranger ? `unit ${stranger.UniqId} not owned` : null;
    },
    (warband, { Units }) => {
      warband.UniqId = Units.map(u => ({ Position: u.Position, UniqId: u.UniqId }));
      return { event: 'OnSaveWarbandUnits', value: { Units: warband.UniqId } };
    });

  saveWarband('SaveWarbandCards',
    (profile, { Cards }) => {
      if (!distinctStrings(Cards)) return 'cards unreadable or a card twice';
      const stranger = Cards.find(id => profile.Army.PlayerCards[id] === undefined);
      return stranger ? `card ${stranger} not owned` : null;
    },
    (warband, { Cards }) => {
      warband.Cards = Cards.slice();
      return { event: 'OnSaveWarbandCards', value: { Cards: warband.Cards } };
    });

  saveWarband('SaveWarbandPaints',
    (profile, { Paints }) => {
      if (!Paints || typeof Paints !== 'object') return 'paints unreadable';
      const stranger = Object.values(Paints).find(p => p != null && !profile.Inventory.Paints.includes(p));
      return stranger !== undefined ? `paint ${stranger} not owned` : null;
    },
    (warband, { Paints }) => {
      warband.BasePaints = Object.assign({}, Paints);
      return { event: 'OnSaveWarbandPaint', value: { Paints: warband.BasePaints } };
    });

  server.on('meta', 'SwitchWarband', (ctx, index) => {
    const account = accountOf(ctx, 'SwitchWarband');
    if (!account) return;
    const profile = account.profile;
    if (!isInt(index) || index < 0 || index >= profile.Warbands.Items.length) return refuse(ctx, 'SwitchWarband', `no warband ${index}`);
    profile.SelectedWarbandId = index;
    store.save();
    ctx.send('OnSwitchWarband', index);
  });

  // ---- profile and settings ----
  server.on('meta', 'SetName', (ctx, name) => {
    const account = accountOf(ctx, 'SetName');
    if (!account) return;
    const rule = ((staticData().ConfigData.ValidDataInfo || {}).UserName) || {};
    const min = rule.MinLength || 1;
    const max = rule.MaxLength || staticData().ConfigData.MaxLengthUserName || Infinity;
    if (typeof name !== 'string' || name.length < min || name.length > max) {
      return refuse(ctx, 'SetName', `a name of ${min} to ${max} characters is wanted`);
    }
    account.profile.UserName = name;
    store.save();
    ctx.send('OnSetName', name);
  });

  server.on('meta', 'SetKamon', (ctx, kamon) => {
    const account = accountOf(ctx, 'SetKamon');
    if (!account || !kamon) return;
    if (!account.profile.Inventory.Kamons.includes(kamon.KamonId)) return refuse(ctx, 'SetKamon', `kamon ${kamon.KamonId} not owned`);
    account.profile.Kamon = { KamonId: kamon.KamonId, IconColor: kamon.IconColor, BackgroundColor: kamon.BackgroundColor };
    store.save();
  });

  server.on('meta', 'SaveGameSettings', (ctx, settings) => {
    const account = accountOf(ctx, 'SaveGameSettings');
    if (!account || !settings || typeof settings !== 'object' || Array.isArray(settings)) return;
    account.profile.GameSettings = settings;
    store.save();
  });

  // ---- daily quests ----
  server.on('meta', 'ReplaceQuest', (ctx, request) => {
    const account = accountOf(ctx, 'ReplaceQuest');
    if (!account || !request) return;
    const profile = account.profile;
    const { QuestsList = [], QuestsTypes = [] } = staticData().QuestData || {};
    const quest = (profile.Quests || []).find(q => q.Current && q.Current.QuestId === request.QuestId);
    const rule = quest && QuestsList.find(q => q.QuestId === request.QuestId);
    if (!rule) return refuse(ctx, 'ReplaceQuest', `no current quest ${request.QuestId}`);
    const type = QuestsTypes.find(t => t.Type === rule.Type);
    if (!type || !type.CanReplace) return refuse(ctx, 'ReplaceQuest', `quests of type ${rule.Type} stay`);
    const now = new Date();
    if (now - new Date(profile.LastDailyQuestReplaceDate) < REPLACE_HOURS * 3600 * 1000) {
      return refuse(ctx, 'ReplaceQuest', `one replacement every ${REPLACE_HOURS} hours`);
    }
    const held = new Set(profile.Quests.filter(q => q.Current).map(q => q.Current.QuestId));
    const others = QuestsList.filter(q => q.Type === rule.Type && !held.has(q.QuestId));
    if (others.length === 0) return refuse(ctx, 'ReplaceQuest', 'no other quest of its type');
    const next = others[Math.floor(Math.random() * others.length)];
    quest.LastQuestId = rule.QuestId;
    quest.Current = { QuestId: next.QuestId, ConditionCounter: 0, Date: now.toISOString(), Update: false };
    profile.LastDailyQuestReplaceDate = now.toISOString();
    store.save();
    ctx.send('OnReplaceQuest', { ReplaceDate: profile.LastDailyQuestReplaceDate, Quests: profile.Quests });
  });

  server.on('meta', 'UserCheckQuestConditions', (ctx, request) => {
    const account = accountOf(ctx, 'UserCheckQuestConditions');
    if (!account || !request || !Array.isArray(request.QuestConditions)) return;
    const info = progressQuests(staticData(), account.profile, request.QuestConditions);
    if (!info) return;
    store.save();
    ctx.send('QuestData', info);
  });

  // ---- arena ----
  server.on('meta', 'BuyArena', ctx => {
    const account = accountOf(ctx, 'BuyArena');
    if (!account) return;
    const profile = account.profile;
    const arena = staticData().Arena;
    const run = profile.Arena;
    if (run && run.BattleCount - run.WinCount < 3 && run.WinCount < 15 && run.BattleCount < arena.MaxBattleCount) {
      return refuse(ctx, 'BuyArena', 'an arena run is on');
    }
    const fee = arena.EntranceFee.Coins;
    if (profile.Coins < fee) return refuse(ctx, 'BuyArena', 'not enough coins');
    profile.Coins -= fee;
    profile.Arena = { BattleCount: 0, WinCount: 0 };
    store.save();
    ctx.send('EnterOnArena', { Coins: profile.Coins, ArenaData: profile.Arena });
    const info = progressQuests(staticData(), profile, [{ Type: QUEST_ENTER_ARENA, ConditionCount: 1 }]);
    if (info) {
      store.save();
      ctx.send('QuestData', info);
    }
  });

  // ---- achievements ----
  server.on('meta', 'ChangeAchievementStats', (ctx, stats) => {
    const account = accountOf(ctx, 'ChangeAchievementStats');
    if (!account || !stats || typeof stats !== 'object' || Array.isArray(stats)) return;
    account.profile.AchievementsStats = stats;
    store.save();
    ctx.emit('AchievementProgressSaved');
  });

  server.on('meta', 'UnlockAchievement', (ctx, request) => {
    const account = accountOf(ctx, 'UnlockAchievement');
    if (!account || !request || !Array.isArray(request.AchievementIds)) return;
    const profile = account.profile;
    const table = staticData().ConfigData.Achievements || {};
    const rewards = [];
    for (const id of request.AchievementIds) {
      if (!isInt(id) || !table[id] || profile.AchievementReward.includes(id)) continue;
      profile.AchievementReward.push(id);
      profile.Coins += table[id].CoinsCount;
      rewards.push({ Coins: table[id].CoinsCount, AchievementId: id });
    }
    if (rewards.length === 0) return refuse(ctx, 'UnlockAchievement', 'nothing new to reward');
    store.save();
    ctx.send('AchievementReward', rewards);
  });

  // ---- reviews ----
  server.on('meta', 'SendReview', (ctx, review) => {
    const account = accountOf(ctx, 'SendReview');
    if (!account || !review || typeof review.subject !== 'string' || typeof review.message !== 'string') return;
    store.reviews = store.reviews || [];
    store.reviews.push({
      userId: account.userId,
      subject: review.subject,
      message: review.message,
      system: review.system || null,
      date: new Date().toISOString(),
    });
    store.save();
  });
};
