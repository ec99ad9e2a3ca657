// The game server's stand-in: connecting, static data, device accounts, login and the lobby.
//
// meta:  on connect ConnectionOpen; Visit (device id, counted); GetStaticData (hash of the client's
//        cached copy) -> ActualStaticData when it is the hash of the current data, else StaticData;
//        CreateAccountByUniqId {uniqueId} -> CreatedAccountByUniqId {userId, uuid} of a new account;
//        LogInByUniqID {userId, uuid} -> PlayerData (GetterPlayerData), or InvalidLogInByUniqueId;
//        ping -> pong.
// cloud: on connect ConnectedToSocketCloud, then "ping" every GAME_SERVER_PING_SECONDS (the client
//        answers pong); JoinToLobbyByUniqueHash {userId, uuid} (encrypted) or JoinToLobby (token)
//        -> JoinedToLobby with the room to rejoin ('' for none).
// The login hash the client adds is not checked.
'use strict';
const { newId, copy } = require('./store');

/** The template profile for a new account: its own unit and card ids, its user id, today's dates. */
function newProfile(template, userId, now) {
  const data = copy(template);
  const units = {};
  const cards = {};
  const army = data.Army || {};
  army.PlayerUnits = Object.fromEntries(Object.entries(army.PlayerUnits || {}).map(([id, unit]) => {
    units[id] = newId('u');
    return [units[id], Object.assign(unit, { UniqId: units[id] })];
  }));
  army.PlayerCards = Object.fromEntries(Object.entries(army.PlayerCards || {}).map(([id, code]) => {
    cards[id] = newId('c');
    return [cards[id], code];
  }));
  const warbands = [...((data.Warbands || {}).Items || []), data.ArenaWarband, data.PVEWarband].filter(Boolean);
  for (const warband of warbands) {
    for (const slot of warband.UniqId || []) slot.UniqId = units[slot.UniqId] || slot.UniqId;
    warband.Cards = (warband.Cards || []).map(id => cards[id] || id);
    warband.Positions = Object.fromEntries(Object.entries(warband.Positions || {}).map(([id, hex]) => [units[id] || id, hex]));
  }
  data.UserId = userId;
  data.RegisterTime = now;
  data.LastLoginTime = now;
  return data;
}

/** Logs the account in on this socket: its login time saved, then PlayerData (GetterPlayerData). */
function sendPlayerData(ctx, store, account) {
  const now = new Date().toISOString();
  account.profile.LastLoginTime = now;
  store.save();
  ctx.session.userId = account.userId;
  ctx.send('PlayerData', {
    Id: account.userId,
    Token: account.token,
    Data: account.profile,
    ServerTime: now,
    ArenaRating: account.arenaRating,
  });
}

module.exports = function login(server) {
  const { store, data } = server;
  const pingSeconds = Number(process.env.GAME_SERVER_PING_SECONDS) || 20;

  // ---- meta socket ----
  server.onConnect('meta', ctx => ctx.emit('ConnectionOpen'));

  server.on('meta', 'Visit', (ctx, deviceId) => {
    if (typeof deviceId !== 'string') return;
    ctx.session.deviceId = deviceId;
    const visit = store.visits[deviceId] || { count: 0 };
    store.visits[deviceId] = { count: visit.count + 1, last: new Date().toISOString() };
    store.save();
  });

  server.on('meta', 'GetStaticData', (ctx, hash) => {
    if (typeof hash === 'string' && hash !== '' && hash === data.staticHash) ctx.emit('ActualStaticData');
    else ctx.sendText('StaticData', data.staticText);
  });

  server.on('meta', 'CreateAccountByUniqId', (ctx, request) => {
    if (!request || typeof request.uniqueId !== 'string' || request.uniqueId === '') return;
    const userId = newId('p');
    const now = new Date().toISOString();
    const account = store.addAccount({
      userId,
      uuid: newId(),
      deviceId: request.uniqueId,
      token: '',
      created: now,
      profile: newProfile(data.playerTemplate.Data, userId, now),
      arenaRating: copy(data.playerTemplate.ArenaRating || []),
    });
    ctx.send('CreatedAccountByUniqId', { userId: account.userId, uuid: account.uuid });
  });

  server.on('meta', 'LogInByUniqID', (ctx, request) => {
    const account = store.accountByLogIn(request);
    if (!account) {
      ctx.emit('InvalidLogInByUniqueId');
      return;
    }
    account.token = newId('t');
    sendPlayerData(ctx, store, account);
  });

  server.on('meta', 'ping', ctx => ctx.emit('pong'));

  // ---- cloud socket ----
  server.onConnect('cloud', ctx => {
    ctx.emit('ConnectedToSocketCloud');
    ctx.session.pingTimer = setInterval(() => ctx.emit('ping'), pingSeconds * 1000);
  });
  server.onDisconnect('cloud', ctx => clearInterval(ctx.session.pingTimer));
  server.on('cloud', 'pong', ctx => {
    ctx.session.lastPong = new Date().toISOString();
  });

  function joinLobby(ctx, account) {
    if (!account) {
      server.log(`[cloud] lobby join refused: unknown account`);
      return;
    }
    ctx.session.userId = account.userId;
    ctx.send('JoinedToLobby', server.roomOf(account.userId) || '');
  }

  server.on('cloud', 'JoinToLobbyByUniqueHash', (ctx, request) => joinLobby(ctx, store.accountByLogIn(request)));
  server.on('cloud', 'JoinToLobby', (ctx, token) => joinLobby(ctx, store.accountByToken(token)));
};

module.exports.newProfile = newProfile;
module.exports.sendPlayerData = sendPlayerData;
