/*
 * Campaign kind: Normal as 0, which is the default, or PVEEvent as 1.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public enum CampaignType
    {
        Normal = 0,
        PVEEvent = 1,
    }
}
