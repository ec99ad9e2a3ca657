/*
 * A player's state within a battle: ids and names, morale count, order deck, side, surrender flag,
 * kamon, level, and paint ids per colour slot. Each constructor starts with a new OrderDeck.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Data.Rooms;

namespace Assets.Logic.LogicBushido.Data
{
	public class InGamePlayerData
	{
		public string UserId;
        public string UserName;
        public int MoralCount;
        public OrderDeck Deck; 
        public Side Side; 
        public string Name;
        public bool Surrendered;
        public PlayerKamonData Kamon;
	    public int Level;

	    // ключ - слот, значение - id в архиве покраски (paints)
        public Dictionary<string, string> Colors;  


        /// <summary>
        /// Copies id, colours, name, kamon and level from the start data; Colors is the start
        /// data's own dictionary, not a copy.
        /// </summary>
        public InGamePlayerData(Assets.Logic.LogicBushido.Data.Rooms.CreateRoomData.PlayerStartData data)
		{
			Deck = new OrderDeck();
            UserId = data.PlayerId;
            Colors = data.Colors;
            Name = data.Name;
            Kamon = data.Kamon;
            Level = data.Level;
            Surrendered = false;
		}


        /// <summary>
        /// Uses the caller's dictionary as Colors.
        /// </summary>
        public InGamePlayerData(string PlayerId, Dictionary<string, string> Colors, string name = "")
        {
			Deck = new OrderDeck();
			UserId = PlayerId;
            this.Colors = Colors;
            Name = name;
        }

        /// <summary>
        /// Fills the three armour slots with the same paint id. Name stays null.
        /// </summary>
        public InGamePlayerData(string PlayerId)
        {
			Deck = new OrderDeck();
            Colors = new Dictionary<string, string>();
            Colors.Add("ArmorBody", "Amairo");
            Colors.Add("ArmorHead", "Amairo");
            Colors.Add("ArmorLegs", "Amairo");
            UserId = PlayerId;
            Colors = Colors;
        }

        public InGamePlayerData()
        {
            Deck = new OrderDeck();
            Colors = new Dictionary<string, string>();
        }


		/// <summary>
		/// MemberwiseClone copies every field, and only Deck is replaced by its own clone. The copy
		/// therefore shares the Colors dictionary with the original, but deck changes stay
		/// separate.
		/// </summary>
		public InGamePlayerData Clone()
		{
			InGamePlayerData copy = (InGamePlayerData)this.MemberwiseClone();
			copy.Deck = Deck.Clone(); 
            return copy;
		}

    }
    
}
