// The game server's stand-in, part of it: e-mail accounts, logging out, the platform sign-ins it
// refuses, and the Steam friend search. Not the game's server.
//
// meta, site: CreateAccount {email, password} -> AccountExist when an account has the e-mail; else a
//        new account (the template profile, as a device account gets; the password kept as a salted
//        scrypt hash) and AccountCreated. E-mail and password must pass the client's own rules.
// meta:  GetToken {email, password} -> SendToken <a new session token>; AccountNotExist (no account
//        has the e-mail) or OnIncorrectLogin (wrong password).
//        LogIn {token, email} -> PlayerData (GetterPlayerData, as LogInByUniqID's) for the account whose
//        session token and e-mail both match, else OnIncorrectLogin.
//        LogOut -> the socket is logged out and the account's session token ends.
// site:  on connect ConnectedToSocket. ForgotPass {Email} -> ForgotPassErrEmail (no such account),
//        ForgotPassErrTimeout (asked less than 5 minutes ago), else ForgotPassSuccesful, the request
//        kept in the store's "passwordRequests" (a real server would mail a reset link; none is sent).
//        ResetPass {UserId, OldPassword, NewPassword} -> ResetPassErrPassword (wrong old password, or a
//        new one the client's rule refuses) or ResetPassSuccesful.
// Refused, since the stand-in cannot verify a platform's signature, token or ticket (no account is
// made or bound): LogInByGameCenter, BindGameCenterAccount, BindUniqueIdToGameCenter ->
// GCVerificationFailed; LogInByGooglePlay, LogInSteam -> AccountNotExist; BindGooglePlayAccount, and
// the cloud's JoinToLobbyByGameCenter and JoinToLobbyBySteamId -> logged, not answered.
// Steam friends: an account has a Steam id (account.steamId, decimal text) only after a verified Steam
// login, which the stand-in never makes, so these find only such accounts:
//        FindPlayersByNickname <text> -> FoundPlayerList [{Nickname, Level, SteamId}] of other accounts
//        whose name contains the text (any case, at most 20); GetSteamFriendListInfo [steam ids] ->
//        SteamFriendListInfo of the accounts with those ids; SteamLobbyReady -> refused (logged): a
//        friend's room pairs two Steam-verified players in a Steam lobby.
'use strict';
const crypto = require('crypto');
const { newId, copy } = require('./store');
const { newProfile, sendPlayerData } = require('./login');
const { refuse, accountOf } = require('./profile');

// The client's own rules (Assets.Scripts.Tools.RegexValid).
const EMAIL = /^([\w.-]+)@([\w-]+)((\.(\w){2,3})+)$/;
const PASSWORD = /^[0-9a-zA-Z]{6,20}$/;
const FORGOT_PASS_MINUTES = 5;
const FOUND_PLAYERS = 20;

function hashPassword(password, salt) {
  return crypto.scryptSync(password, salt, 32).toString('hex');
}

function passwordMatches(account, password) {
  if (!account.password || typeof password !== 'string') return false;
  const given = Buffer.from(hashPassword(password, account.password.salt), 'hex');
  return crypto.timingSafeEqual(given, Buffer.from(account.password.hash, 'hex'));
}

function setPassword(account, password) {
  const salt = crypto.randomBytes(16).toString('hex');
  account.password = { salt, hash: hashPassword(password, salt) };
}

function normalEmail(email) {
  return typeof email === 'string' ? email.trim().toLowerCase() : '';
}

module.exports = function accounts(server) {
  const { store, data } = server;

  const accountByEmail = email => Object.values(store.accounts).find(a => a.email && a.email === email) || null;

  // ---- e-mail accounts ----
  // Sent wrapped on the meta socket (Emiter.CreateAccount), raw on the site socket.
  function createAccount(ctx, value, raw) {
    const request = value !== undefined ? value : raw;
    const email = normalEmail(request && request.email);
    if (!EMAIL.test(email) || !PASSWORD.test(request.password || '')) {
      return refuse(ctx, 'CreateAccount', 'an e-mail and a password of 6 to 20 letters and digits are wanted');
    }
    if (accountByEmail(email)) {
      ctx.emit('AccountExist');
      return;
    }
    const userId = newId('p');
    const now = new Date().toISOString();
    const account = {
      userId,
      uuid: newId(),
      deviceId: '',
      email,
      token: '',
      created: now,
      profile: newProfile(data.playerTemplate.Data, userId, now),
      arenaRating: copy(data.playerTemplate.ArenaRating || []),
    };
    setPassword(account, request.password);
    store.addAccount(account);
    ctx.emit('AccountCreated');
  }

  server.on('meta', 'CreateAccount', createAccount);
  server.on('site', 'CreateAccount', createAccount);

  server.on('meta', 'GetToken', (ctx, request) => {
    const account = accountByEmail(normalEmail(request && request.email));
    if (!account) {
      ctx.emit('AccountNotExist');
      return;
    }
    if (!passwordMatches(account, request.password)) {
      ctx.emit('OnIncorrectLogin');
      return;
    }
    account.token = newId('t');
    store.save();
    ctx.send('SendToken', account.token);
  });

  server.on('meta', 'LogIn', (ctx, request) => {
    const account = request && store.accountByToken(request.token);
    if (!account || !account.email || account.email !== normalEmail(request.email)) {
      ctx.emit('OnIncorrectLogin');
      return;
    }
    sendPlayerData(ctx, store, account);
  });

  server.on('meta', 'LogOut', ctx => {
    const account = accountOf(ctx, 'LogOut');
    if (!account) return;
    account.token = '';
    store.save();
    delete ctx.session.userId;
  });

  // ---- the site socket: passwords ----
  server.onConnect('site', ctx => ctx.emit('ConnectedToSocket'));

  server.on('site', 'ForgotPass', (ctx, value, raw) => {
    const account = accountByEmail(normalEmail(raw && raw.Email));
    if (!account) {
      ctx.emit('ForgotPassErrEmail');
      return;
    }
    store.passwordRequests = store.passwordRequests || [];
    const last = store.passwordRequests.filter(r => r.userId === account.userId).pop();
    const now = new Date();
    if (last && now - new Date(last.date) < FORGOT_PASS_MINUTES * 60 * 1000) {
      ctx.emit('ForgotPassErrTimeout');
      return;
    }
    store.passwordRequests.push({ userId: account.userId, email: account.email, date: now.toISOString() });
    store.save();
    ctx.emit('ForgotPassSuccesful');
  });

  server.on('site', 'ResetPass', (ctx, value, raw) => {
    const account = raw && store.account(raw.UserId);
    if (!account || !passwordMatches(account, raw.OldPassword) || !PASSWORD.test(raw.NewPassword || '')) {
      ctx.emit('ResetPassErrPassword');
      return;
    }
    setPassword(account, raw.NewPassword);
    store.save();
    ctx.emit('ResetPassSuccesful');
  });

  // ---- platform sign-ins: refused ----
  const unverifiable = 'the stand-in cannot verify the platform\'s signature, token or ticket';
  for (const event of ['LogInByGameCenter', 'BindGameCenterAccount', 'BindUniqueIdToGameCenter']) {
    server.on('meta', event, ctx => {
      refuse(ctx, event, unverifiable);
      ctx.emit('GCVerificationFailed');
    });
  }
  for (const event of ['LogInByGooglePlay', 'LogInSteam']) {
    server.on('meta', event, ctx => {
      refuse(ctx, event, unverifiable);
      ctx.emit('AccountNotExist');
    });
  }
  server.on('meta', 'BindGooglePlayAccount', ctx => refuse(ctx, 'BindGooglePlayAccount', unverifiable));
  for (const event of ['JoinToLobbyByGameCenter', 'JoinToLobbyBySteamId']) {
    server.on('cloud', event, ctx => refuse(ctx, event, unverifiable));
  }

  // ---- Steam friends ----
  /** FriendPlayerDataGetter list as JSON text (SteamId is a 64-bit number, written from its decimal text). */
  function friendList(list) {
    return '[' + list.map(a => `{"Nickname":${JSON.stringify(a.profile.UserName || '')},` +
      `"Level":${Number(a.profile.Level) || 0},"SteamId":${a.steamId}}`).join(',') + ']';
  }

  const withSteamId = () => Object.values(store.accounts).filter(a => typeof a.steamId === 'string' && /^\d+$/.test(a.steamId));

  server.on('meta', 'FindPlayersByNickname', (ctx, nickname) => {
    const account = accountOf(ctx, 'FindPlayersByNickname');
    if (!account || typeof nickname !== 'string' || nickname === '') return;
    const text = nickname.toLowerCase();
    const found = withSteamId()
      .filter(a => a.userId !== account.userId && (a.profile.UserName || '').toLowerCase().includes(text))
      .slice(0, FOUND_PLAYERS);
    ctx.sendText('FoundPlayerList', friendList(found));
  });

  server.on('meta', 'GetSteamFriendListInfo', (ctx, steamIds) => {
    const account = accountOf(ctx, 'GetSteamFriendListInfo');
    if (!account || !Array.isArray(steamIds)) return;
    const ids = new Set(steamIds.map(String));
    ctx.sendText('SteamFriendListInfo', friendList(withSteamId().filter(a => ids.has(a.steamId))));
  });

  server.on('meta', 'SteamLobbyReady', ctx => {
    const account = accountOf(ctx, 'SteamLobbyReady');
    if (account) refuse(ctx, 'SteamLobbyReady', 'a friend\'s room pairs two Steam-verified players; none is');
  });
};
