// The game server's stand-in: the accounts it stores, kept in one JSON file (env GAME_SERVER_STORE).
//
// File shape: { "accounts": { <userId>: account }, "visits": { <device id>: { count, last } } }.
// An account: { userId, uuid (the secret the client keeps in LogInSavedData), deviceId, token (the
// session token of the last login), created, profile (the PlayerData the client gets as
// GetterPlayerData.Data), arenaRating (GetterPlayerData.ArenaRating) }. Modules may add fields.
// Call save() after a change; the file is rewritten whole.
'use strict';
const crypto = require('crypto');
const fs = require('fs');
const path = require('path');

/** A deep copy of plain JSON data. */
function copy(value) {
  return JSON.parse(JSON.stringify(value));
}

function newId(prefix) {
  return (prefix || '') + crypto.randomBytes(8).toString('hex');
}

class Store {
  constructor(file) {
    this.file = file;
    if (fs.existsSync(file)) Object.assign(this, JSON.parse(fs.readFileSync(file, 'utf8')));
    this.accounts = this.accounts || {};
    this.visits = this.visits || {};
  }

  save() {
    fs.mkdirSync(path.dirname(this.file), { recursive: true });
    const { file, ...content } = this;
    const tmp = this.file + '.' + process.pid + '.tmp';
    fs.writeFileSync(tmp, JSON.stringify(content, null, 1));
    fs.renameSync(tmp, this.file);
  }

  account(userId) {
    return typeof userId === 'string' && Object.prototype.hasOwnProperty.call(this.accounts, userId)
      ? this.accounts[userId] : null;
  }

  /** The account whose userId and uuid both match; null otherwise. */
  accountByLogIn(login) {
    const acc = login && this.account(login.userId);
    return acc && typeof login.uuid === 'string' && login.uuid === acc.uuid ? acc : null;
  }

  accountByToken(token) {
    if (typeof token !== 'string' || token === '') return null;
    return Object.values(this.accounts).find(a => a.token === token) || null;
  }

  addAccount(account) {
    this.accounts[account.userId] = account;
    this.save();
    return account;
  }
}

module.exports = { Store, newId, copy };
