// The game server's stand-in: the wire form of the game's events and the payload cipher.
//
// The client sends {encrypted, data} (Helper.SendAction): data is the JSON value itself, or, when
// encrypted, the cipher text of its JSON. The client reads {encrypted, data} (Helper.GetData): data
// is always a string holding the JSON text, or its cipher text when encrypted.
// Cipher (Assets.Scripts.Interfaces.Crypto): AES-256-CBC, PKCS7, key = SHA-256 of the UTF-8 text
// of env CRYPTO_KEY (else the development key), a fresh 16-byte IV per message, base64(IV + cipher).
'use strict';
const crypto = require('crypto');

const DEVELOPMENT_KEY = 'local-development-key';

function key() {
  return crypto.createHash('sha256').update(process.env.CRYPTO_KEY || DEVELOPMENT_KEY, 'utf8').digest();
}

function encrypt(text) {
  const iv = crypto.randomBytes(16);
  const cipher = crypto.createCipheriv('aes-256-cbc', key(), iv);
  return Buffer.concat([iv, cipher.update(text, 'utf8'), cipher.final()]).toString('base64');
}

function decrypt(base64) {
  const bytes = Buffer.from(base64, 'base64');
  const decipher = crypto.createDecipheriv('aes-256-cbc', key(), bytes.subarray(0, 16));
  return Buffer.concat([decipher.update(bytes.subarray(16)), decipher.final()]).toString('utf8');
}

/** The value a client event carries: undefined when it came without the {encrypted, data} wrapper. */
function unwrap(payload) {
  if (payload === null || typeof payload !== 'object' || !('encrypted' in payload) || !('data' in payload)) {
    return undefined;
  }
  return payload.encrypted ? JSON.parse(decrypt(payload.data)) : payload.data;
}

/** The wrapper Helper.GetData reads, around JSON text that is already written. */
function wrapText(json, encrypted) {
  return { encrypted: !!encrypted, data: encrypted ? encrypt(json) : json };
}

/** The wrapper Helper.GetData reads, around a value. */
function wrap(value, encrypted) {
  return wrapText(JSON.stringify(value === undefined ? null : value), encrypted);
}

/** Helper.GetMD5Hash: MD5 of the text's UTF-16LE bytes, lower-case hex. */
function md5Hash(text) {
  return crypto.createHash('md5').update(Buffer.from(text, 'utf16le')).digest('hex');
}

module.exports = { encrypt, decrypt, unwrap, wrap, wrapText, md5Hash };
