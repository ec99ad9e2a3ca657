/*
 * Describes one warband: id, name code, colour, emblem, two paint sets, its unit entries, card ids
 * and a position map keyed by string. The constructor creates every nested object and collection,
 * so a new instance has none of them null. WarbandUnit entries compare equal when both position
 * and id match.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data
{
    public class WarbandData
    {
        public string Id;

        public string NameCode;

        public string ColorHex;
        public EmblemData Emblem;

        public PaintSetData BasePaints;
        public PaintSetData GuestPaints;

        /// <summary>
        /// Each WarbandUnit pairs a unit id with a position.
        /// </summary>
        public List<WarbandUnit> UniqId;
        public List<string> Cards;
        public Dictionary<string, Map.Hex> Positions;



        public WarbandData()
        {
            BasePaints = new PaintSetData();
            GuestPaints = new PaintSetData();
            UniqId = new List<WarbandUnit>();

            Positions = new Dictionary<string, Map.Hex>();

            Emblem = new EmblemData();

            Cards = new List<string>();
        }

        public class WarbandUnit
        {
            public int Position;

            public string UniqId;

            public WarbandUnit() { }

            protected bool Equals(WarbandUnit y)
            {
                // Compares both fields; a null UniqId on this entry throws NullReferenceException.
                return Position == y.Position && UniqId.Equals(y.UniqId);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                // Requires an exact type match, so a derived-type instance never equals a base
                // instance.
                if (obj.GetType() != GetType()) return false;
                return Equals((WarbandUnit) obj);
            }

            public override int GetHashCode()
            {
                // XOR of the same two fields Equals compares, so equal entries hash alike.
                return UniqId.GetHashCode()^Position.GetHashCode();
            }
        }

        public enum WarbandType
        {
            Skirmish,
            Arena,
            Campaign
        }
    }
}
