// The game server's stand-in, part of it: the account flags and viewed units the client marks, what
// it reports (exceptions, a game or a broken room hash), the battle screen's check that the opponent
// is still there, and the real-money booster it refuses. Not the game's server.
//
// meta:  DoAccountAction <AccountAction.Type> (1 ViewProfile, 2 ViewPassTutorial) -> the profile's
//        Actions entry of that type is done (added, done, when the profile has none) -> OnActionDo <type>.
//        ViewUnits [unit ids] -> the player's own units among them are Viewed.
//        SendException [texts] (raw) -> kept in the store's "exceptions" (the last 1000).
//        JoinedToRoom (raw, no payload) -> accepted.
//        BuyBoosterForReal {BoosterName, Receipt} -> refused (logged), nothing granted and no
//        TransactionComplete: there is no store to verify the receipt with.
// cloud: CheckOnline <opponent id> -> PlayerLeaveRoom when that opponent of the asker's running battle
//        has left it or has no cloud socket open (battle.js: server.battleOpponent); nothing when it is there.
//        ReportGame <room id> (the battle screen's report button), Report <the room's broken-hash
//        info> -> kept in the store's "reports".
'use strict';
const { log, refuse, accountOf } = require('./profile');

const ACTION_TYPES = [1, 2];
const KEPT_EXCEPTIONS = 1000;

module.exports = function misc(server) {
  const { store } = server;

  // ---- the profile's flags ----
  server.on('meta', 'DoAccountAction', (ctx, type) => {
    const account = accountOf(ctx, 'DoAccountAction');
    if (!account) return;
    if (!ACTION_TYPES.includes(type)) return refuse(ctx, 'DoAccountAction', `no account action ${type}`);
    const profile = account.profile;
    profile.Actions = profile.Actions || [];
    const action = profile.Actions.find(a => a.ActionType === type);
    if (action) action.IsDone = true;
    else profile.Actions.push({ ActionType: type, IsDone: true });
    store.save();
    ctx.send('OnActionDo', type);
  });

  server.on('meta', 'ViewUnits', (ctx, unitIds) => {
    const account = accountOf(ctx, 'ViewUnits');
    if (!account || !Array.isArray(unitIds)) return;
    const units = account.profile.Army.PlayerUnits;
    for (const id of unitIds) {
      if (typeof id === 'string' && Object.prototype.hasOwnProperty.call(units, id)) units[id].Viewed = true;
    }
    store.save();
  });

  // ---- what the client reports ----
  server.on('meta', 'SendException', (ctx, value, raw) => {
    if (!Array.isArray(raw)) return;
    store.exceptions = store.exceptions || [];
    store.exceptions.push({
      userId: ctx.session.userId || null,
      deviceId: ctx.session.deviceId || null,
      texts: raw.map(String),
      date: new Date().toISOString(),
    });
    store.exceptions.splice(0, store.exceptions.length - KEPT_EXCEPTIONS);
    store.save();
  });

  function keepReport(kind) {
    server.on('cloud', kind, (ctx, report) => {
      const account = accountOf(ctx, kind);
      if (!account || report === undefined || report === null) return;
      store.reports = store.reports || [];
      store.reports.push({ kind, userId: account.userId, report, date: new Date().toISOString() });
      store.save();
    });
  }
  keepReport('ReportGame');
  keepReport('Report');

  server.on('meta', 'JoinedToRoom', ctx => log(ctx, `${ctx.session.userId || 'a socket not logged in'} joined its room`));

  // ---- the battle screen ----
  server.on('cloud', 'CheckOnline', (ctx, opponentId) => {
    const account = accountOf(ctx, 'CheckOnline');
    if (!account) return;
    const opponent = server.battleOpponent ? server.battleOpponent(account.userId) : null;
    if (!opponent || opponent.userId !== opponentId) {
      return refuse(ctx, 'CheckOnline', `${opponentId} is not the opponent of a running battle`);
    }
    if (opponent.inRoom) log(ctx, `CheckOnline: ${opponentId} is in the battle`);
    else ctx.emit('PlayerLeaveRoom');
  });

  // ---- the store ----
  server.on('meta', 'BuyBoosterForReal', ctx => {
    if (accountOf(ctx, 'BuyBoosterForReal')) {
      refuse(ctx, 'BuyBoosterForReal', 'there is no store to verify the receipt with; nothing is granted');
    }
  });
};
