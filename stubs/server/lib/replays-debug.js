// The game server's stand-in: the replay debugger's sockets, role "replays".
//
// On connect ConnectionOpen; GetStaticData is answered as for the client; GetLastBattles ->
// LastBattles with the kept battle logs (a list of RoomLogData, see tools.js), wrapped as
// Helper.GetData reads it.
'use strict';
const { toolSocket, battleLogs, roomLogData } = require('./tools');

const ROLE = 'replays';

module.exports = function replaysDebug(server) {
  toolSocket(server, ROLE);
  server.on(ROLE, 'GetLastBattles', ctx => ctx.send('LastBattles', battleLogs(server).map(roomLogData)));
};
