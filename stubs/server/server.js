// The game server's stand-in: answers the game client's and the tools' socket.io events from data/
// and the accounts it stores. Not the game's server: a local program for runs and tests.
//
// Settings (environment):
//   GAME_SERVER_PORT   port on 127.0.0.1 (default 4567; 0 picks a free one)
//   GAME_SERVER_DATA   folder with StaticData.json and PlayerData.json (default: the project's data/)
//   GAME_SERVER_STORE  the JSON file of stored accounts (default: <temp>/game-server-standin/store.json)
//   CRYPTO_KEY         the payload cipher's key, shared with the client (default: the development key)
//   GAME_SERVER_PING_SECONDS  seconds between pings on the cloud socket (default 20)
// Sockets: ws://127.0.0.1:<port>/socket.io/?EIO=4&transport=websocket&socket=<role>; see lib/core.js.
// It prints one line per event in and out, and "listening on 127.0.0.1:<port>" once it is up.
'use strict';
const os = require('os');
const path = require('path');
const { createServer } = require('./lib/core');
const { GameData } = require('./lib/data');
const { Store } = require('./lib/store');

const env = process.env;
const server = createServer({
  port: env.GAME_SERVER_PORT === undefined || env.GAME_SERVER_PORT === '' ? 4567 : Number(env.GAME_SERVER_PORT),
  data: new GameData(env.GAME_SERVER_DATA || path.join(__dirname, '..', '..', 'data')),
  store: new Store(env.GAME_SERVER_STORE || path.join(os.tmpdir(), 'game-server-standin', 'store.json')),
});

// One line per event family.
server.use(require('./lib/login'));
server.use(require('./lib/validator'));
server.use(require('./lib/replays-debug'));
server.use(require('./lib/unittests'));
server.use(require('./lib/lobby'));
server.use(require('./lib/shop'));
server.use(require('./lib/campaign'));
server.use(require('./lib/replays'));
server.use(require('./lib/battle'));
server.use(require('./lib/editors'));
server.use(require('./lib/accounts'));
server.use(require('./lib/misc'));

server.listen().then(
  port => server.log(`listening on 127.0.0.1:${port}`),
  err => {
    server.log(`cannot listen: ${err.message}`);
    process.exit(1);
  });

for (const signal of ['SIGINT', 'SIGTERM']) {
  process.on(signal, () => server.close().then(() => process.exit(0)));
}
