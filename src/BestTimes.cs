/*
 * One best-time entry, holding the whole seconds a won game took and the player's gamertag, stored
 * in a list that is saved as XML.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;

namespace PrineRen
{
    [Serializable]
    public class CBestTime
    {
        public int TimeTotalSeconds;
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        public string Gamertag = "";
    }
}
