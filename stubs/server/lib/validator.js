// The game server's stand-in: the battle validator's socket, role "validator".
//
// On connect ConnectionOpen; the validator answers ValidatorLogIn {password} (raw) and, through the
// client's EventHandler, Visit and GetStaticData (answered as for the client). Once it has logged in
// (password: env GAME_SERVER_VALIDATOR_PASSWORD, else the validator's own placeholder) and has been
// sent the static data, it is sent ValidateBattle {Data: GameLogHolder} (raw) for every kept battle log
// without a result yet: RoomId, UserId (the first player) and ActionList = SeedRandom with the seed
// the server sent, then the actions the clients sent, in order. ValidationResult {HashResult, RoomId,
// UserId} (raw) is kept in the store: validations[RoomId] = {HashResult, UserId, LogHash, valid, at},
// valid when the hash equals the room hash the clients reported.
'use strict';
const { toolSocket, battleLogs } = require('./tools');

const ROLE = 'validator';
const SEED_RANDOM = 5; // ActionType.SeedRandom

function gameLogHolder(log) {
  const actions = Object.values(log.Logs || {});
  return {
    RoomId: log._id,
    UserId: ((log.PlayersLog || [])[0] || {}).PlayerId,
    ActionList: [{ Type: SEED_RANDOM, DataJSON: JSON.stringify(log.randomKey), SParams: null }, ...actions],
  };
}

module.exports = function validator(server) {
  const { store } = server;
  const password = process.env.GAME_SERVER_VALIDATOR_PASSWORD || 'VALIDATOR_PASSWORD_PLACEHOLDER';

  function sendPending(ctx) {
    if (!ctx.session.validator || !ctx.session.staticSent || ctx.session.sentLogs) return;
    ctx.session.sentLogs = true;
    const done = store.validations || {};
    for (const log of battleLogs(server)) {
      if (!done[log._id]) ctx.emit('ValidateBattle', { Data: gameLogHolder(log) });
    }
  }

  toolSocket(server, ROLE, ctx => {
    ctx.session.staticSent = true;
    sendPending(ctx);
  });

  server.on(ROLE, 'ValidatorLogIn', (ctx, value, raw) => {
    if (!raw || raw.password !== password) {
      server.log(`[${ROLE}] ValidatorLogIn refused`);
      return;
    }
    ctx.session.validator = true;
    sendPending(ctx);
  });

  server.on(ROLE, 'ValidationResult', (ctx, value, raw) => {
    if (!ctx.session.validator || !raw || typeof raw.RoomId !== 'string') return;
    const log = battleLogs(server).find(l => l._id === raw.RoomId);
    if (!log) return;
    store.validations = store.validations || {};
    store.validations[raw.RoomId] = {
      HashResult: raw.HashResult,
      UserId: raw.UserId,
      LogHash: log.LogHash,
      valid: raw.HashResult === log.LogHash,
      at: new Date().toISOString(),
    };
    store.save();
    server.log(`[${ROLE}] battle ${raw.RoomId} ${raw.HashResult === log.LogHash ? 'valid' : 'INVALID'}`);
  });
};
