/*
 * Nests five vote values numbered 1 to 5 and a resource type with one member.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class VoteData
    {
        /// <summary>
        /// No member is 0, so default(Values) matches no named value.
        /// </summary>
        public enum Values
        {
            Unfair = 1,
            Fail = 2,
            Diversely = 3,
            Artful = 4,
            Supreme = 5
        }

        public enum ResourceType
        {
            Replay
        }
    }
}
