/*
 * Gives the paint name for each of six armour and cloth slots; every slot starts as "Amairo".
 * Instance returns an independent copy. Pair is a plain mutable holder for two values.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class PaintSetData
    {
        public string ArmorLegs;
        public string ArmorHands;
        public string ArmorBody;
        public string ArmorHead;
        public string ClothLegs;
        public string ClothBody;

        public PaintSetData()
        {
            ArmorLegs = "Amairo";
            ArmorHands = "Amairo";
            ArmorBody = "Amairo";
            ArmorHead = "Amairo";
            ClothLegs = "Amairo";
            ClothBody = "Amairo";
        }

        /// <summary>
        /// Copies each slot field into a new object, so reassigning a slot on the copy leaves the
        /// source unchanged.
        /// </summary>
        public PaintSetData Instance()
        {
            var copy = new PaintSetData();
            copy.ArmorLegs = ArmorLegs;
            copy.ArmorHands = ArmorHands;
            copy.ArmorBody = ArmorBody;
            copy.ArmorHead = ArmorHead;
            copy.ClothLegs = ClothLegs;
            copy.ClothBody = ClothBody;
            return copy;
        }
    }

    public class Pair<T1, T2>
    {
        public T1 Item1;
        public T2 Item2;

        public Pair()
        {
        }

        /// <summary>
        /// The parameters shadow the fields, so this. is what targets the fields.
        /// </summary>
        public Pair(T1 Item1, T2 Item2)
        {
            this.Item1 = Item1;
            this.Item2 = Item2;
        }
    }
}
