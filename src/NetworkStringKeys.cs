/*
 * Names the request types the client sends, as string constants grouped by area: common account
 * calls, game and social calls, and ranking calls. The fields are static readonly, so each use
 * reads a field rather than a value fixed at compile time.
 */
using UnityEngine;

public class NetworkStringKeys {
    public class Common
    {
        public static readonly string userdata = "userdata";
        public static readonly string quitgame = "quitgame";
        public static readonly string receipt = "receiptKakao";
    }
	public class Game {
        /// <summary>
        /// Five keys here hold the same strings as keys in the next group, so either name gives the
        /// same string.
        /// </summary>
        public static readonly string login = "kakaologin";
        public static readonly string friendinfo = "kakaofriend";
        public static readonly string getmessage = "getmessage";
        public static readonly string sendmessage = "sendmessage";
        public static readonly string readmessage = "readmessage";
		public static readonly string step64Event = "step64Event";
		public static readonly string bagEvent = "bagEvent";
		public static readonly string backpackEvent = "backpackEvent";
	}

	public class Kakao {
        public static readonly string kakaologin = "kakaologin";
        public static readonly string kakaofriend = "kakaofriend";
        public static readonly string getmessage = "getmessage";
        public static readonly string sendmessage = "sendmessage";
        public static readonly string readmessage = "readmessage";
        /// <summary>
        /// Unlike the other values, this one starts with a capital letter.
        /// </summary>
        public static readonly string kakaosticon = "Kakaosticon";
	}
    
    public class Rank
    {
        public static readonly string rankingresult = "rankingresult";
        public static readonly string rankingrewardinfo = "rankingrewardinfo";
        public static readonly string getrankingreward = "getrankingreward";
        public static readonly string rankingsubmit = "rankingsubmit";
        public static readonly string rankingrewardexist = "rankingrewardexist";
        public static readonly string rankingkakaofriend = "rankingkakaofriend";
    }
}
