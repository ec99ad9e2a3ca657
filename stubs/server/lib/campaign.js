// The game server's stand-in: campaign progress on the stored profile. Campaigns and their
// missions come from data/ (Campaigns.CampaignsList); the player's progress is profile.Campaigns.
//
// meta: SaveCampaignProgress {CampaignId, MissionId, Dificulty} -> CampaignProgressSaved
//         {CampaignId, PassedMissions, Rewards, QuestData}: the mission is passed, and the daily
//         quests that count campaign progress count it (QuestUpdateInfo, null when none does);
//         on its first pass the reward its RewardId names in data/CampaignRewards.json is granted
//         and sent as Rewards (GetterCampaignRewardData; null when it has none): units (common, of
//         the unit code in Data), cards, kamons and paints, the kinds the client's reward window shows;
//       ResetCampaignProgress (campaign id): no mission passed, no mission state kept;
//       SaveCampaignState {CampaignId, MissionId, State}, RemoveCampaignState {CampaignId}: the
//         states kept per mission (PlayerCampaignData.States);
//       SaveSelectedCampaign {Item1: user id, Item2: campaign id} -> SelectedCampaignId.
// Only campaigns the player owns are touched; other requests are refused (logged, not answered).
'use strict';
const { newId } = require('./store');
const { refuse, accountOf, newUnit, progressQuests } = require('./profile');

const QUEST_CAMPAIGN_PROGRESS = 16;
const REWARD = { Unit: 1, Card: 2, Paint: 3, Kamon: 4 };
const COMMON = 2;

/** Grants the reward's items to the profile; what was granted, in the GetterCampaignRewardData shape. */
function grant(profile, reward) {
  const granted = { Units: {}, Cards: {}, Kamons: [], Paints: [] };
  for (const { Type, Data } of reward.Rewards) {
    if (Type === REWARD.Unit) {
      const unit = newUnit(Data, COMMON);
      profile.Army.PlayerUnits[unit.UniqId] = granted.Units[unit.UniqId] = unit;
    } else if (Type === REWARD.Card) {
      const id = newId('c');
      profile.Army.PlayerCards[id] = granted.Cards[id] = Data;
    } else if (Type === REWARD.Kamon) {
      profile.Inventory.Kamons.push(Data);
      granted.Kamons.push(Data);
    } else if (Type === REWARD.Paint) {
      profile.Inventory.Paints.push(Data);
      granted.Paints.push(Data);
    }
  }
  return granted;
}

module.exports = function campaign(server) {
  const { store } = server;
  const campaignsList = () => ((server.data.static.Campaigns || {}).CampaignsList || []);

  function owned(ctx, event, profile, campaignId) {
    const progress = (profile.Campaigns || []).find(c => c.CampaignId === campaignId);
    if (!progress) refuse(ctx, event, `campaign ${campaignId} not owned`);
    return progress;
  }

  server.on('meta', 'SaveCampaignProgress', (ctx, room) => {
    const account = accountOf(ctx, 'SaveCampaignProgress');
    if (!account || !room) return;
    const profile = account.profile;
    const progress = owned(ctx, 'SaveCampaignProgress', profile, room.CampaignId);
    if (!progress) return;
    const campaign = campaignsList().find(c => c.CampaignId === room.CampaignId);
    if (!campaign || !Number.isInteger(room.MissionId) || !campaign.Missions[room.MissionId]) {
      return refuse(ctx, 'SaveCampaignProgress', `no mission ${room.MissionId} in campaign ${room.CampaignId}`);
    }
    const firstPass = !progress.PassedMission.includes(room.MissionId);
    const reward = firstPass && server.data.campaignRewards.find(r => r.id === campaign.Missions[room.MissionId].RewardId);
    const rewards = reward ? grant(profile, reward) : null;
    if (firstPass) progress.PassedMission.push(room.MissionId);
    const questData = progressQuests(server.data.static, profile, [{ Type: QUEST_CAMPAIGN_PROGRESS, ConditionCount: 1 }]);
    store.save();
    ctx.send('CampaignProgressSaved', {
      CampaignId: room.CampaignId,
      PassedMissions: progress.PassedMission,
      Rewards: rewards,
      QuestData: questData,
    });
  });

  server.on('meta', 'ResetCampaignProgress', (ctx, campaignId) => {
    const account = accountOf(ctx, 'ResetCampaignProgress');
    if (!account) return;
    const progress = owned(ctx, 'ResetCampaignProgress', account.profile, campaignId);
    if (!progress) return;
    progress.PassedMission = [];
    progress.States = {};
    store.save();
  });

  server.on('meta', 'SaveCampaignState', (ctx, request) => {
    const account = accountOf(ctx, 'SaveCampaignState');
    if (!account || !request || !Number.isInteger(request.MissionId) || !request.State) return;
    const progress = owned(ctx, 'SaveCampaignState', account.profile, request.CampaignId);
    if (!progress) return;
    progress.States = progress.States || {};
    progress.States[request.MissionId] = request.State;
    store.save();
  });

  server.on('meta', 'RemoveCampaignState', (ctx, request) => {
    const account = accountOf(ctx, 'RemoveCampaignState');
    if (!account || !request) return;
    const progress = owned(ctx, 'RemoveCampaignState', account.profile, request.CampaignId);
    if (!progress) return;
    progress.States = {};
    store.save();
  });

  server.on('meta', 'SaveSelectedCampaign', (ctx, request) => {
    const account = accountOf(ctx, 'SaveSelectedCampaign');
    if (!account || !request || !owned(ctx, 'SaveSelectedCampaign', account.profile, request.Item2)) return;
    account.profile.SelectedCampaignId = request.Item2;
    store.save();
  });
};
