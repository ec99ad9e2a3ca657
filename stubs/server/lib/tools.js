// The game server's stand-in: what the in-house tools' modules share (not a module itself).
//
// toolSocket(server, role): a tool's socket on its own role gets ConnectionOpen when it connects and
//   is answered GetStaticData as the game client is (ActualStaticData when the hash it sends is the
//   current data's, else StaticData); a Visit is taken and dropped. onStaticData(ctx) runs after.
// battleLogs(server): the battle logs the stand-in keeps, read once from <data>/BattleLogs.json: a
//   list of RoomLogData {_id, PlayersLog, randomKey (the seed the server sent), Logs (every action a
//   client sent, ActionSaveStruct by its SParams.Id, in order), StartBattleTime} with the room hash
//   the clients reported with FinishBattle (LogHash). A real server keeps these of finished PvP
//   battles; the file holds one played headless through the game's own rules (see the README).
'use strict';
const fs = require('fs');
const path = require('path');

function toolSocket(server, role, onStaticData) {
  server.onConnect(role, ctx => ctx.emit('ConnectionOpen'));
  server.on(role, 'Visit', () => {});
  server.on(role, 'GetStaticData', (ctx, hash) => {
    const data = server.data;
    if (typeof hash === 'string' && hash !== '' && hash === data.staticHash) ctx.emit('ActualStaticData');
    else ctx.sendText('StaticData', data.staticText);
    if (onStaticData) onStaticData(ctx);
  });
}

function battleLogs(server) {
  if (!server.battleLogs) {
    const file = path.join(server.data.dir, 'BattleLogs.json');
    server.battleLogs = fs.existsSync(file) ? JSON.parse(fs.readFileSync(file, 'utf8')) : [];
  }
  return server.battleLogs;
}

/** The RoomLogData fields of a kept battle log (what the replay debugger reads). */
function roomLogData(log) {
  const { _id, PlayersLog, randomKey, Logs, StartBattleTime } = log;
  return { _id, PlayersLog, randomKey, Logs, StartBattleTime };
}

module.exports = { toolSocket, battleLogs, roomLogData };
