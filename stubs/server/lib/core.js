// The game server's stand-in: the core. One socket.io server on 127.0.0.1; every socket says its
// role in its url's query (`socket=<role>`, e.g. meta, cloud, site, validator, admin; none: meta),
// and each event is handed to the handler a module registered for that role and name.
//
// Module API (a module is `module.exports = function (server) { ... }`, added by server.use):
//   server.on(role, event, (ctx, value, raw) => ...)  value: the client's {encrypted, data} payload
//                                  unwrapped (decrypted when encrypted); raw: the payload as sent.
//   server.onConnect(role, ctx => ...), server.onDisconnect(role, ctx => ...)
//   ctx.send(event, value[, encrypted])  the {encrypted, data} form Helper.GetData reads
//   ctx.sendText(event, jsonText[, encrypted]), ctx.emit(event[, raw])  (handlers that read raw fields)
//   ctx.session  per-socket state (session.userId once logged in); ctx.account()  its stored account
//   ctx.socket, ctx.role, ctx.server
//   server.data (GameData: static data, profile template), server.store (Store), server.log(...)
//   server.sockets(role[, userId])  connected sockets; server.ctx(socket)  a ctx for another socket
//   server.roomOf(userId)  the room a player is in ('' = none); a battle module replaces it
'use strict';
const http = require('http');
const { Server } = require('socket.io');
const wire = require('./wire');

function preview(value) {
  if (value === undefined) return '';
  let text = typeof value === 'string' ? value : JSON.stringify(value);
  if (text === undefined) return '';
  return ' ' + (text.length > 160 ? text.slice(0, 160) + '...' : text);
}

function createServer({ port, host, data, store, log }) {
  const handlers = {};
  const connectHooks = {};
  const disconnectHooks = {};
  const httpServer = http.createServer();
  const io = new Server(httpServer, { maxHttpBufferSize: 64 * 1024 * 1024, pingTimeout: 60000 });

  const server = {
    io,
    data,
    store,
    wire,
    log: log || ((...args) => console.log(...args)),
    on(role, event, handler) {
      (handlers[role] = handlers[role] || {})[event] = handler;
    },
    onConnect(role, hook) {
      (connectHooks[role] = connectHooks[role] || []).push(hook);
    },
    onDisconnect(role, hook) {
      (disconnectHooks[role] = disconnectHooks[role] || []).push(hook);
    },
    use(module) {
      module(server);
      return server;
    },
    sockets(role, userId) {
      return [...io.sockets.sockets.values()].filter(s =>
        s.data.role === role && (userId === undefined || s.data.userId === userId));
    },
    ctx(socket) {
      return makeCtx(socket);
    },
    roomOf() {
      return '';
    },
    listen() {
      return new Promise((resolve, reject) => {
        httpServer.once('error', reject);
        httpServer.listen(port, host || '127.0.0.1', () => resolve(httpServer.address().port));
      });
    },
    close() {
      return new Promise(resolve => io.close(() => resolve()));
    },
  };

  function makeCtx(socket) {
    const role = socket.data.role;
    const tag = `[${role} ${socket.id.slice(0, 6)}]`;
    return {
      socket,
      role,
      server,
      session: socket.data,
      account() {
        return store.account(socket.data.userId);
      },
      emit(event, raw) {
        server.log(`${tag} -> ${event}${preview(raw)}`);
        if (raw === undefined) socket.emit(event);
        else socket.emit(event, raw);
      },
      sendText(event, json, encrypted) {
        server.log(`${tag} -> ${event}${preview(json)}`);
        socket.emit(event, wire.wrapText(json, encrypted));
      },
      send(event, value, encrypted) {
        this.sendText(event, JSON.stringify(value === undefined ? null : value), encrypted);
      },
    };
  }

  io.on('connection', socket => {
    const role = String(socket.handshake.query.socket || 'meta');
    socket.data.role = role;
    const ctx = makeCtx(socket);
    server.log(`[${role} ${socket.id.slice(0, 6)}] connected`);
    for (const hook of connectHooks[role] || []) hook(ctx);

    socket.onAny((event, raw) => {
      const handler = (handlers[role] || {})[event];
      let value;
      try {
        value = wire.unwrap(raw);
      } catch (e) {
        server.log(`[${role} ${socket.id.slice(0, 6)}] <- ${event}: unreadable payload (${e.message})`);
        return;
      }
      server.log(`[${role} ${socket.id.slice(0, 6)}] <- ${event}${preview(value === undefined ? raw : value)}`);
      if (!handler) {
        server.log(`[${role} ${socket.id.slice(0, 6)}] no handler for ${event}`);
        return;
      }
      try {
        handler(ctx, value, raw);
      } catch (e) {
        server.log(`[${role} ${socket.id.slice(0, 6)}] ${event} failed: ${e.stack}`);
      }
    });

    socket.on('disconnect', reason => {
      server.log(`[${role} ${socket.id.slice(0, 6)}] disconnected (${reason})`);
      for (const hook of disconnectHooks[role] || []) hook(ctx);
    });
  });

  return server;
}

module.exports = { createServer };
