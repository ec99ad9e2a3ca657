/*
 * Describes one emotion a player can show: its type, name and tooltip codes, icon, a negative flag
 * and a list of dialog strings.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using System;
    using System.Collections.Generic;

    public class Emotion
    {
        public enum EmotionType
        {
            Angry = 1,
            Boast = 2,
            GoodFight = 3,
            Opps = 4,
            Sorry = 5
        }

        public EmotionType Type;

        public string NameCode;

        public string TooltipCode;

        public string IconName;

        public bool Negative;

        public List<string> Dialogs;
    }
}
