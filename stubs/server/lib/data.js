// The game server's stand-in: the static data, the starting profile and the campaign rewards, read from data/.
//
// StaticData.json is the GetterStaticData the client receives. It is sent as its own text with the
// white space between tokens taken out (numbers and strings stay as written), and its hash is the
// client's hash of that text (Helper.GetMD5Hash). The client hashes its cached copy as it writes it
// back (Newtonsoft's compact form), so ActualStaticData matches when the file holds the data in the
// form the client writes it; for any other form the client is sent StaticData every time.
'use strict';
const fs = require('fs');
const path = require('path');
const { md5Hash } = require('./wire');

/** JSON text without the white space between tokens; every token is kept as written. */
function minifyJson(text) {
  let out = '';
  let inString = false;
  for (let i = 0; i < text.length; i++) {
    const c = text[i];
    if (inString) {
      out += c;
      if (c === '\\') out += text[++i];
      else if (c === '"') inString = false;
    } else if (c === '"') {
      inString = true;
      out += c;
    } else if (c !== ' ' && c !== '\t' && c !== '\n' && c !== '\r' && c !== '\ufeff') {
      out += c;
    }
  }
  return out;
}

class GameData {
  constructor(dir) {
    this.dir = dir;
    this.setStaticText(fs.readFileSync(path.join(dir, 'StaticData.json'), 'utf8'));
    /** GetterPlayerData whose Data every new account starts from. */
    this.playerTemplate = JSON.parse(fs.readFileSync(path.join(dir, 'PlayerData.json'), 'utf8'));
    /** The campaign missions' rewards (CampaignMisisionReward: {id, Rewards: [{Type, Data}]}) that a mission's RewardId names. */
    const rewards = path.join(dir, 'CampaignRewards.json');
    this.campaignRewards = fs.existsSync(rewards) ? JSON.parse(fs.readFileSync(rewards, 'utf8')) : [];
  }

  /** Replaces the static data with this JSON text (kept as written, white space aside). */
  setStaticText(text) {
    this.staticText = minifyJson(text);
    this.static = JSON.parse(this.staticText);
    this.staticHash = md5Hash(this.staticText);
  }

  /** Replaces the static data with a changed copy of `this.static`. */
  setStatic(value) {
    this.setStaticText(JSON.stringify(value));
  }
}

module.exports = { GameData, minifyJson };
