/*
 * Records a chest by id together with the time it was received.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using System;

    public class ChestData
    {
        public string id;
        public DateTime ReceiptDate;
    }
}
