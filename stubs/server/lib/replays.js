// The game server's stand-in: replays players share, kept in the store's "replays":
// [{id, userId, meta (ReplayMetaData), data (the client's compressed replay, base64), votes: {userId: 1..5}}].
//
// meta: SaveReplay {MetaData, ReplayData}: a new shared replay (its upload date set here);
//       GetReplay {SortType, Page} -> GetReplays [{DatabaseReplayId, MetaData, Rating}], ten a page:
//         SortType 0 (Popular) by rating, 1 (New) newest first, 2 (Self) the player's own, newest first;
//         MetaData.Voted tells whether this player voted on it;
//       GetReplayCount -> ReplayCount (the number of shared replays);
//       GetReplayById (id) -> GetReplay (the compressed replay);
//       VoteOn {ResourceId, ResourceType: 0 (replay), Value: 1..5}: the player's vote (a new one
//         replaces the old); Rating is the mean of the votes.
// A replay is found by its id here or by the ReplayId its sender gave it.
'use strict';
const { newId } = require('./store');
const { refuse, accountOf } = require('./profile');

const PAGE_SIZE = 10;
const SORT = { Popular: 0, New: 1, Self: 2 };
const RESOURCE_REPLAY = 0;

function rating(replay) {
  const votes = Object.values(replay.votes || {});
  return votes.length === 0 ? 0 : votes.reduce((sum, v) => sum + v, 0) / votes.length;
}

function uploaded(replay) {
  return new Date(replay.meta.UploadDate).getTime() || 0;
}

module.exports = function replays(server) {
  const { store } = server;
  const all = () => (store.replays = store.replays || []);
  const find = id => all().find(r => r.id === id || r.meta.ReplayId === id);

  server.on('meta', 'SaveReplay', (ctx, request) => {
    const account = accountOf(ctx, 'SaveReplay');
    if (!account || !request || !request.MetaData || typeof request.ReplayData !== 'string' || request.ReplayData === '') {
      return refuse(ctx, 'SaveReplay', 'a replay with its meta data is wanted');
    }
    const id = newId('r');
    const meta = Object.assign({}, request.MetaData, { DatabaseReplayId: id, UploadDate: new Date().toISOString() });
    all().push({ id, userId: account.userId, meta, data: request.ReplayData, votes: {} });
    store.save();
  });

  server.on('meta', 'GetReplay', (ctx, request) => {
    const account = accountOf(ctx, 'GetReplay');
    if (!account || !request) return;
    const page = Number.isInteger(request.Page) && request.Page > 0 ? request.Page : 0;
    let list = all().slice();
    switch (request.SortType) {
      case SORT.Popular:
        list.sort((a, b) => rating(b) - rating(a) || uploaded(b) - uploaded(a));
        break;
      case SORT.Self:
        list = list.filter(r => r.userId === account.userId).sort((a, b) => uploaded(b) - uploaded(a));
        break;
      default:
        list.sort((a, b) => uploaded(b) - uploaded(a));
    }
    ctx.send('GetReplays', list.slice(page * PAGE_SIZE, (page + 1) * PAGE_SIZE).map(r => ({
      DatabaseReplayId: r.id,
      MetaData: Object.assign({}, r.meta, { Voted: Object.prototype.hasOwnProperty.call(r.votes, account.userId) }),
      Rating: rating(r),
    })));
  });

  server.on('meta', 'GetReplayCount', ctx => {
    if (!accountOf(ctx, 'GetReplayCount')) return;
    ctx.send('ReplayCount', all().length);
  });

  server.on('meta', 'GetReplayById', (ctx, id) => {
    if (!accountOf(ctx, 'GetReplayById')) return;
    const replay = typeof id === 'string' ? find(id) : undefined;
    if (!replay) return refuse(ctx, 'GetReplayById', `no replay ${id}`);
    ctx.send('GetReplay', replay.data);
  });

  server.on('meta', 'VoteOn', (ctx, request) => {
    const account = accountOf(ctx, 'VoteOn');
    if (!account || !request) return;
    const replay = request.ResourceType === RESOURCE_REPLAY && typeof request.ResourceId === 'string' ? find(request.ResourceId) : undefined;
    if (!replay) return refuse(ctx, 'VoteOn', `no replay ${request.ResourceId}`);
    if (!Number.isInteger(request.Value) || request.Value < 1 || request.Value > 5) return refuse(ctx, 'VoteOn', 'a vote of 1 to 5 is wanted');
    replay.votes[account.userId] = request.Value;
    store.save();
  });
};
