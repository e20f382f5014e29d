// Stand-in for the game server's database: the level table (read from the same
// src/Resources/Xmls/option.xml the guest game loads) and one player's state, kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SolitaireServer
{
    /// <summary>The rows of option.xml: GAMEOPTION options, TBOXINFO zones, GAMEINFO stages.</summary>
    public class Levels
    {
        public byte[] Raw;
        public List<XElement> Options, Zones, Stages;

        public static Levels Load(string path)
        {
            byte[] raw = File.ReadAllBytes(path);
            XDocument doc = XDocument.Load(new MemoryStream(raw));
            Func<string, List<XElement>> rows = name => doc.Descendants(name).First().Elements().ToList();
            return new Levels { Raw = raw, Options = rows("GAMEOPTION"), Zones = rows("TBOXINFO"), Stages = rows("GAMEINFO") };
        }

        /// <summary>Stage row of a 1-based level, or null.</summary>
        public XElement Stage(int level) { return level >= 1 && level <= Stages.Count ? Stages[level - 1] : null; }

        /// <summary>Stars (0..3) a score earns on a level, from its star_point_1..3.</summary>
        public int Stars(int level, int score)
        {
            XElement s = Stage(level);
            int stars = 0;
            for (int i = 1; s != null && i <= 3; i++)
                if (score >= (int)s.Attribute("star_point_" + i)) stars = i;
            return stars;
        }

        /// <summary>Zone row and BOX element holding a treasure box id, or (-1, null).</summary>
        public (int zone, XElement box) Box(string kid)
        {
            for (int z = 0; z < Zones.Count; z++)
                foreach (XElement b in Zones[z].Descendants("BOX"))
                    if ((string)b.Attribute("kid") == kid) return (z, b);
            return (-1, null);
        }
    }

    /// <summary>
    /// The one player. Items are keyed by iid as in ITEMINFO (5 hammer, 6 wand, 7 magnet, 8..13
    /// magic-shop items); life items by lid as in LIFEPRICEINFO (4..6 are the energy passes).
    /// Keys[zone] lists who gave a key for the gate at the end of that zone ("-2" box or bought,
    /// "-1" free key).
    /// </summary>
    public class Player
    {
        public const string Uid = "1001";
        public int Coin = 5000, Jewel = 50, Life = 5, MaxLife = 5, Level = 1, DailySpin = 1, TotalPlay, TotalSpend;
        public int ThanksCards, HalloweenTickets, PatrickCards3, PatrickCards4;
        public Dictionary<int, int> Items = new Dictionary<int, int> { { 5, 3 }, { 6, 3 }, { 7, 3 } };
        public Dictionary<int, int> LifeItems = new Dictionary<int, int>();
        public Dictionary<int, (int score, int stars)> Best = new Dictionary<int, (int, int)>();
        public Dictionary<int, List<string>> Keys = new Dictionary<int, List<string>>();
        public HashSet<int> Gates = new HashSet<int>();
        public HashSet<string> OpenedBoxes = new HashSet<string>();

        public int Stars { get { return Best.Values.Sum(b => b.stars); } }
        public bool EnergyPass { get { return LifeItems.ContainsKey(5) || LifeItems.ContainsKey(6); } }
        /// <summary>Gates opened one after another from zone 0: the highest zone the player may enter.</summary>
        public int Zone { get { int z = 0; while (Gates.Contains(z)) z++; return z; } }

        /// <summary>A player who has come to a level: every gate before the one that level waits at is open.</summary>
        public void StartAt(int level)
        {
            Level = level;
            for (int z = 0; z < (level - 1) / 10 - 1; z++) Gates.Add(z);
        }

        public List<string> KeysOf(int zone)
        {
            if (!Keys.ContainsKey(zone)) Keys[zone] = new List<string>();
            return Keys[zone];
        }

        /// <summary>Takes jewels if there are enough; false (and nothing taken) otherwise.</summary>
        public bool Spend(int jewels)
        {
            if (jewels < 0 || Jewel < jewels) return false;
            Jewel -= jewels;
            TotalSpend += jewels;
            return true;
        }
    }
}
