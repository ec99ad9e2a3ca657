// The game server's stand-in, part of it: battles between players.
//
// meta:  FindGame <BattleType> (raw number; skirmish, arena, casual) -> queued per type; two players of
//        one type are paired in a new room (the first queued is the first player) and each gets
//        JoinToRoom <roomId>. StopSearchGame -> out of the queue, OnStopSearchGame; in a room whose
//        battle has not begun, the room is closed and both get OnStopSearchGame. FinishBattle {LogHash,
//        RoomId, IsDraw, WinnerPlayerId, UnitInBattle, BattleUnits, GameStatistic, QuestConditions} ->
//        once both players sent it (or one did, and the other left or 30 s passed): BattleFinished
//        <EndBattleData> to each, worked out from the result and data/ and kept in the accounts; the
//        battle's log joins the kept battle logs (tools.js) that the validator and replay debugger read.
// cloud: JoinToRoom {roomId, Type} -> when both players joined: AllPlayersReady <CreateRoomData> (each
//        player's selected warband, the arena warband in an arena battle; the deck shuffled), then
//        RandomSeed {RandomSeed} (the room's first hands are dealt before it, the card exchange after).
//        RandomSeenReceived and Ready (the card exchange done) -> when both sent both: AllPlayersInRoom.
//        SendAction <ActionSaveStruct> -> ExecuteAction to the other player, except InitRoom (each client
//        builds and inits the room itself), which is confirmed here. ConfirmReceiveAction
//        <ActionServiceParams> -> ConfirmReceiveAction to the action's sender. Emote -> Emote to the
//        other player. LeaveRoom, or the cloud socket closing, before the result -> PlayerLeaveRoom to
//        the other player.
// Each room logs one line per step ("[battle] room <id>: ..."), with both room hashes of each
// confirmed action and each player's LogHash at the finish. Rejoining a running battle is not done
// here: server.roomOf stays '' for everyone.
'use strict';
const { newId, copy } = require('./store');
const { battleLogs } = require('./tools');

const ACTION_INIT_ROOM = 4;
const JOIN = 0;
const BattleType = { Skirmish: 0, Friend: 1, Arena: 2, Casual: 3, Single: 4 };
const QUEUED_TYPES = [BattleType.Skirmish, BattleType.Arena, BattleType.Casual];
const SETTLE_SECONDS = 30;

function shuffled(list) {
  const result = list.slice();
  for (let i = result.length - 1; i > 0; i--) {
    const j = Math.floor(Math.random() * (i + 1));
    [result[i], result[j]] = [result[j], result[i]];
  }
  return result;
}

module.exports = function battle(server) {
  const { store, data } = server;
  const queues = {};
  const rooms = {};
  const roomOfUser = {};

  const config = () => data.static.ConfigData;
  const log = (room, text) => server.log(`[battle] room ${room.id}: ${text}`);

  function send(role, userId, event, value) {
    for (const socket of server.sockets(role, userId)) server.ctx(socket).send(event, value);
  }

  function emit(role, userId, event) {
    for (const socket of server.sockets(role, userId)) server.ctx(socket).emit(event);
  }

  function other(room, userId) {
    return room.players.find(id => id !== userId);
  }

  function dequeue(userId) {
    let found = false;
    for (const type of Object.keys(queues)) {
      const at = queues[type].indexOf(userId);
      if (at >= 0) {
        queues[type].splice(at, 1);
        found = true;
      }
    }
    return found;
  }

  function closeRoom(room) {
    clearTimeout(room.settleTimer);
    for (const id of room.players) if (roomOfUser[id] === room.id) delete roomOfUser[id];
    delete rooms[room.id];
  }

  // ---- the room's start data ----

  function warbandOf(profile, type) {
    if (type === BattleType.Arena) return profile.ArenaWarband;
    const items = (profile.Warbands && profile.Warbands.Items) || [];
    return items[profile.SelectedWarbandId || 0] || items[0];
  }

  /**
   * CreateRoomData.PlayerStartData of a player: the warband's units (at their slots), cards (shuffled)
   * and paints. A unit or card id the other player already uses gets this player's id in front in the
   * room (renamed: room id -> the account's id), so every id in the room is one player's.
   */
  function startData(account, type, taken, renamed) {
    const profile = account.profile;
    const warband = warbandOf(profile, type) || { UniqId: [], Cards: [] };
    const roomId = id => {
      const unique = taken.has(id) ? `${account.userId}_${id}` : id;
      if (unique !== id) renamed[unique] = id;
      taken.add(unique);
      return unique;
    };
    const units = {};
    for (const slot of warband.UniqId || []) {
      const unit = profile.Army.PlayerUnits[slot.UniqId];
      const id = unit && roomId(slot.UniqId);
      if (unit) units[id] = Object.assign(copy(unit), { UniqId: id, Position: slot.Position });
    }
    // The deck goes out shuffled: both clients deal the first hand from it the same way.
    const deck = {};
    for (const cardId of shuffled(warband.Cards || [])) {
      if (profile.Army.PlayerCards[cardId] !== undefined) deck[roomId(cardId)] = profile.Army.PlayerCards[cardId];
    }
    return {
      PlayerId: account.userId,
      Kamon: profile.Kamon || null,
      Name: profile.UserName || account.userId,
      Level: profile.Level,
      Units: units,
      Deck: deck,
      Colors: Object.assign({}, warband.BasePaints),
    };
  }

  /** A map of the league of the lower-levelled player (every map when the leagues name none). */
  function pickMap(levels) {
    const account = config().Account;
    const info = account.Levels[String(Math.min(Math.min(...levels), Object.keys(account.Levels).length))] || {};
    const league = (config().Leagues || []).find(l => l.Type === info.LeagueType);
    const all = data.static.MapsData.Maps.map((map, index) => index);
    const maps = league && league.AvailableMaps.length ? league.AvailableMaps.filter(id => all.includes(id)) : all;
    return maps[Math.floor(Math.random() * maps.length)] || 0;
  }

  function createRoom(type, players) {
    const accounts = players.map(id => store.account(id));
    const room = {
      id: newId('r'),
      type,
      players,
      joined: new Set(),
      ready: new Set(),
      seeded: new Set(),
      left: new Set(),
      actions: {},
      logs: {},
      reports: {},
      renamed: {},
      started: false,
      settled: false,
    };
    const taken = new Set();
    room.createData = {
      _id: room.id,
      Players: accounts.map(account => startData(account, type, taken, room.renamed)),
      MapId: pickMap(accounts.map(account => account.profile.Level || 1)),
      Casual: type === BattleType.Casual,
      GameMode: type,
    };
    rooms[room.id] = room;
    for (const id of players) roomOfUser[id] = room.id;
    log(room, `created for ${players.join(' and ')} (type ${type}, map ${room.createData.MapId})`);
    for (const id of players) send('meta', id, 'JoinToRoom', room.id);
  }

  // ---- finding a game ----

  server.on('meta', 'FindGame', (ctx, value, raw) => {
    const userId = ctx.session.userId;
    const type = Number(raw);
    const account = store.account(userId);
    if (!account || !QUEUED_TYPES.includes(type) || roomOfUser[userId]) return;
    if (type === BattleType.Arena && !account.profile.Arena) {
      ctx.emit('OnStopSearchGame');
      return;
    }
    dequeue(userId);
    const queue = queues[type] = queues[type] || [];
    const opponent = queue.shift();
    if (opponent === undefined) queue.push(userId);
    else createRoom(type, [opponent, userId]);
  });

  server.on('meta', 'StopSearchGame', ctx => {
    const userId = ctx.session.userId;
    const room = rooms[roomOfUser[userId]];
    if (room && room.started) return;
    if (room) {
      log(room, `closed before the battle: ${userId} stopped the search`);
      closeRoom(room);
      for (const id of room.players) emit('meta', id, 'OnStopSearchGame');
    } else if (dequeue(userId)) {
      ctx.emit('OnStopSearchGame');
    }
  });

  server.onDisconnect('meta', ctx => dequeue(ctx.session.userId));

  // ---- the room on the cloud socket ----

  function roomOf(ctx) {
    return rooms[roomOfUser[ctx.session.userId]];
  }

  server.on('cloud', 'JoinToRoom', (ctx, request) => {
    const userId = ctx.session.userId;
    const room = request && rooms[request.roomId];
    if (!room || !room.players.includes(userId)) {
      server.log(`[battle] ${userId} cannot join room ${request && request.roomId}`);
      return;
    }
    if (request.Type !== JOIN) {
      log(room, `${userId} asks to rejoin (type ${request.Type}); rejoining is not done by the stand-in`);
      return;
    }
    room.joined.add(userId);
    if (room.joined.size < 2 || room.started) return;
    room.started = true;
    room.seed = Math.floor(Math.random() * 1000000000);
    log(room, `all players joined: AllPlayersReady, RandomSeed ${room.seed}`);
    for (const id of room.players) {
      send('cloud', id, 'AllPlayersReady', room.createData);
      send('cloud', id, 'RandomSeed', { RandomSeed: room.seed });
    }
  });

  // The battle begins once both have the seed and both are done with the card exchange.
  function startWhenReady(ctx, set) {
    const room = roomOf(ctx);
    if (!room || !room.started) return;
    set(room).add(ctx.session.userId);
    if (room.ready.size < 2 || room.seeded.size < 2 || room.startTime) return;
    room.startTime = Date.now();
    log(room, 'seeded and ready: AllPlayersInRoom');
    for (const id of room.players) emit('cloud', id, 'AllPlayersInRoom');
  }

  server.on('cloud', 'RandomSeenReceived', ctx => startWhenReady(ctx, room => room.seeded));
  server.on('cloud', 'Ready', ctx => startWhenReady(ctx, room => room.ready));

  server.on('cloud', 'SendAction', (ctx, action) => {
    const userId = ctx.session.userId;
    const room = roomOf(ctx);
    if (!room || !action || !action.SParams) return;
    const params = action.SParams;
    if (!room.actions[params.Id]) {
      room.actions[params.Id] = { from: userId, type: action.Type };
      log(room, `action ${action.Type} ${params.Id} from ${userId}, room hash ${params.RoomHashSender || '(none)'}`);
      const initRooms = Object.values(room.logs).filter(a => a.Type === ACTION_INIT_ROOM).length;
      if (action.Type !== ACTION_INIT_ROOM || initRooms === 0) room.logs[params.Id] = action;
    }
    if (action.Type === ACTION_INIT_ROOM) {
      ctx.send('ConfirmReceiveAction', params);
      return;
    }
    send('cloud', other(room, userId), 'ExecuteAction', action);
  });

  server.on('cloud', 'ConfirmReceiveAction', (ctx, params) => {
    const room = roomOf(ctx);
    const action = room && params && room.actions[params.Id];
    if (!action) return;
    if (!action.confirmed) {
      action.confirmed = true;
      const same = params.RoomHashSender === params.RoomHashReciever ? 'same' : 'DIFFERENT';
      log(room, `action ${action.type} ${params.Id} confirmed by ${ctx.session.userId}: ` +
        `sender hash ${params.RoomHashSender}, receiver hash ${params.RoomHashReciever} (${same})`);
    }
    send('cloud', action.from, 'ConfirmReceiveAction', params);
  });

  server.on('cloud', 'Emote', (ctx, emotion) => {
    const room = roomOf(ctx);
    if (room) send('cloud', other(room, ctx.session.userId), 'Emote', emotion);
  });

  function leave(ctx, why) {
    const userId = ctx.session.userId;
    const room = roomOf(ctx);
    if (!room || room.left.has(userId)) return;
    room.left.add(userId);
    log(room, `${userId} ${why}`);
    if (!room.settled) emit('cloud', other(room, userId), 'PlayerLeaveRoom');
    if (!room.settled && Object.keys(room.reports).length > 0) settle(room);
    else if (room.left.size === 2) closeRoom(room);
  }

  // The other player of a user's running battle and whether they are still in it (misc.js: CheckOnline).
  server.battleOpponent = userId => {
    const room = rooms[roomOfUser[userId]];
    const id = room && !room.settled ? other(room, userId) : undefined;
    return id === undefined ? null : { userId: id, inRoom: !room.left.has(id) && server.sockets('cloud', id).length > 0 };
  };

  server.on('cloud', 'LeaveRoom', ctx => leave(ctx, 'left the room'));
  server.onDisconnect('cloud', ctx => {
    if (server.sockets('cloud', ctx.session.userId).length === 0) leave(ctx, 'disconnected');
  });

  // ---- the end of the battle ----

  server.on('meta', 'FinishBattle', (ctx, report) => {
    const userId = ctx.session.userId;
    const room = rooms[roomOfUser[userId]];
    if (!room || !report || room.settled || (report.RoomId && report.RoomId !== room.id)) return;
    room.reports[userId] = report;
    log(room, `FinishBattle from ${userId}: LogHash ${report.LogHash}, winner ${report.WinnerPlayerId}, draw ${report.IsDraw}`);
    const waiting = room.players.filter(id => !room.reports[id] && !room.left.has(id));
    if (waiting.length === 0) settle(room);
    else if (!room.settleTimer) room.settleTimer = setTimeout(() => settle(room), SETTLE_SECONDS * 1000).unref();
  });

  function settle(room) {
    if (room.settled) return;
    room.settled = true;
    clearTimeout(room.settleTimer);
    const reports = room.players.map(id => room.reports[id]).filter(Boolean);
    const hashes = room.players.map(id => room.reports[id] ? room.reports[id].LogHash : '(none)');
    const agree = reports.every(r => r.IsDraw === reports[0].IsDraw && r.WinnerPlayerId === reports[0].WinnerPlayerId);
    // Reports that disagree on the outcome count as a draw.
    const result = agree ? reports[0] : Object.assign({}, reports[0], { IsDraw: true, WinnerPlayerId: '' });
    log(room, `finished: LogHash ${hashes.join(' / ')} (${hashes[0] === hashes[1] ? 'same' : 'DIFFERENT'}), ` +
      `winner ${result.IsDraw ? '(draw)' : result.WinnerPlayerId}`);
    battleLogs(server).push({
      _id: room.id,
      PlayersLog: room.createData.Players,
      randomKey: room.seed || 0,
      Logs: room.logs,
      StartBattleTime: new Date(room.startTime || Date.now()).toISOString(),
      LogHash: reports[0].LogHash,
    });
    for (const id of room.players) {
      const account = store.account(id);
      if (!account) continue;
      const endData = endBattle(room, account, result, room.reports[id] || result);
      send('meta', id, 'BattleFinished', endData);
    }
    store.save();
    if (room.left.size === 2) closeRoom(room);
  }

  function tierOf(code) {
    const unit = config().Units[code];
    return unit ? unit.Tier : 1;
  }

  function unitLevel(unit) {
    const leveling = config().UnitLevelingInfo[String(tierOf(unit.UnitCode))];
    if (!leveling) return 1;
    let level = 1;
    for (const [key, need] of Object.entries(leveling.ExpNeedForLevel)) {
      if (need <= (unit.Experience || 0) && Number(key) > level) level = Number(key);
    }
    return Math.min(level, unit.Quality || level);
  }

  /** The enemy units a player defeated: the reported unit codes, matched to the opponent's units in the room. */
  function defeatedUnits(room, userId, codes) {
    const enemy = room.createData.Players.find(p => p.PlayerId !== userId);
    const left = Object.values(enemy ? enemy.Units : {});
    const found = [];
    for (const code of codes || []) {
      const at = left.findIndex(u => u.UnitCode === code);
      if (at >= 0) found.push(left.splice(at, 1)[0]);
    }
    return found;
  }

  function ratingGroupLoses(points) {
    for (const group of data.static.RatingData.LevelsGroup) {
      const cost = group.LevelsInGroup * group.PointAtLevel;
      if (points < cost) return group.Loss;
      points -= cost;
    }
    return true;
  }

  /**
   * EndBattleData for one player, applied to the stored profile: experience (the level's win or
   * lose bonus plus Tier x WarpointExperienceRatio per enemy unit defeated, minus the same per own
   * unit lost, as the end-battle window counts it), account level-ups with their rewards, unit
   * experience (ExpGainOnLevel of each enemy unit defeated, as RoomBushido.GetBattleExp counts it,
   * for every unit the player brought), rating (ranked battles), win streak, daily quests and the
   * arena run. CoinsForWin stays 0: the data names no coin amount for a win.
   */
  function endBattle(room, account, result, own) {
    const userId = account.userId;
    const profile = account.profile;
    const cfg = config();
    const levels = cfg.Account.Levels;
    const levelInfo = level => levels[String(Math.min(level, Object.keys(levels).length))];
    const won = !result.IsDraw && result.WinnerPlayerId === userId;
    const lost = !result.IsDraw && !won;
    const battleUnits = result.BattleUnits || {};
    const opponent = other(room, userId);
    const killed = defeatedUnits(room, userId, battleUnits[userId]);
    const lostCodes = battleUnits[opponent] || [];
    const info = levelInfo(profile.Level || 1);
    const ratio = cfg.WarpointExperienceRatio || 0;

    const gainExp = Math.max(0, (lost ? info.LoseBonus : info.WinBonus)
      + killed.reduce((sum, u) => sum + tierOf(u.UnitCode) * ratio, 0)
      - lostCodes.reduce((sum, code) => sum + tierOf(code) * ratio, 0));
    const levelUp = { Level: -1, Experience: 0, Coins: 0, Chests: {} };
    let experience = (profile.Experience || 0) + gainExp;
    let level = profile.Level || 1;
    while (level < cfg.Account.MaxLevel && experience >= levelInfo(level).Experience) {
      experience -= levelInfo(level).Experience;
      level++;
      const reward = levelInfo(level).Reward || {};
      levelUp.Level = level;
      levelUp.Coins += reward.Coins || 0;
      if (reward.ChestId) levelUp.Chests[newId('chest')] = reward.ChestId;
    }
    if (level >= cfg.Account.MaxLevel) experience = Math.min(experience, levelInfo(level).Experience);
    levelUp.Experience = experience;
    profile.Experience = experience;
    profile.Level = level;
    profile.Coins = (profile.Coins || 0) + levelUp.Coins;
    const inventory = profile.Inventory = profile.Inventory || {};
    inventory.Chests = Object.assign(inventory.Chests || {}, levelUp.Chests);

    const unitExp = killed.reduce((sum, unit) => {
      const leveling = cfg.UnitLevelingInfo[String(tierOf(unit.UnitCode))];
      return sum + (leveling ? leveling.ExpGainOnLevel[String(unitLevel(unit))] || 0 : 0);
    }, 0);
    const exp = {};
    if (unitExp > 0) {
      for (const unitId of (result.UnitInBattle || {})[userId] || []) {
        const profileId = room.renamed[unitId] || unitId;
        const unit = profile.Army.PlayerUnits[profileId];
        if (!unit) continue;
        unit.Experience = (unit.Experience || 0) + unitExp;
        exp[profileId] = unitExp;
      }
    }

    if (won) {
      profile.WinCountStreak = (profile.WinCountStreak || 0) + 1;
      profile.WinCount = (profile.WinCount || 0) + 1;
      profile.LastBattleTime = new Date().toISOString();
    } else if (lost) {
      profile.WinCountStreak = 0;
    }

    let ratingPoints = 0;
    if (room.type === BattleType.Skirmish) {
      const rating = data.static.RatingData;
      let points = profile.RatingPoints || 0;
      if (won) points += rating.PointsWin + (profile.WinCountStreak >= rating.WinsSeries ? rating.PointsWinsSeries : 0);
      else if (lost && ratingGroupLoses(points)) points -= rating.PointsLoss;
      const bounds = cfg.RatingSettings || {};
      points = Math.max(bounds.MinRating || 0, Math.min(bounds.MaxRating || points, points));
      profile.RatingPoints = ratingPoints = points;
    }

    const questData = { CurrentQuests: null, CompletedQuests: [], Coins: 0 };
    const conditions = ((own.QuestConditions || result.QuestConditions || {})[userId]) || [];
    for (const quest of profile.Quests || []) {
      const current = quest.Current;
      const questStatic = current && data.static.QuestData.QuestsList.find(q => q.QuestId === current.QuestId);
      const condition = questStatic && conditions.find(c => c.Type === questStatic.ConditionType);
      if (!condition || condition.ConditionCount <= 0) continue;
      current.ConditionCounter = (current.ConditionCounter || 0) + condition.ConditionCount;
      if (current.ConditionCounter >= questStatic.CounterToComplete) {
        questData.CompletedQuests.push(current.QuestId);
        questData.Coins += questStatic.RewardData;
        quest.LastQuestId = current.QuestId;
        quest.Current = null;
      }
    }
    questData.CurrentQuests = { ReplaceDate: new Date().toISOString(), Quests: profile.Quests || [] };
    profile.Coins += questData.Coins;

    let arenaData = null;
    if (room.type === BattleType.Arena && profile.Arena) {
      const arena = profile.Arena;
      arena.BattleCount = (arena.BattleCount || 0) + 1;
      arena.WinCount = (arena.WinCount || 0) + (won ? 1 : 0);
      arena.LoseCount = arena.BattleCount - arena.WinCount;
      arenaData = { Data: copy(arena), ChestIds: null };
      const reward = won && (data.static.Arena.VictoryRewards || []).find(r => r.WinCount === arena.WinCount);
      if (reward) {
        arenaData.ChestIds = { [newId('chest')]: reward.ChestId };
        Object.assign(inventory.Chests, arenaData.ChestIds);
      }
      if (arena.LoseCount === 3 || arena.WinCount === 15) profile.Arena = null;
    }

    return {
      IsDraw: !!result.IsDraw,
      WinnerId: result.IsDraw ? '' : result.WinnerPlayerId,
      RoomId: room.id,
      BattleTime: room.startTime ? Math.round((Date.now() - room.startTime) / 1000) : 0,
      RatingPoints: ratingPoints,
      GainExp: gainExp,
      WinBonus: info.WinBonus,
      LoseBonus: info.LoseBonus,
      CoinsForWin: 0,
      Exp: exp,
      LevelUpInfo: levelUp,
      IsUpdateDate: false,
      QuestData: questData,
      LastBattleTime: profile.LastBattleTime || new Date().toISOString(),
      WinCountStrike: profile.WinCountStreak || 0,
      ArenaData: arenaData,
    };
  }
};
