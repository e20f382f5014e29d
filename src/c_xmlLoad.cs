/*
 * Turns XML replies into game state kept in static fields. Most methods pass their fileName
 * argument to XmlDocument.LoadXml, so that argument carries XML text. The string overloads of
 * loadGameInfo and loadTboxInfo instead load a Resources TextAsset. Parsed rows go into the
 * dictionaries below, keyed by element position, and into fields of GLOBAL_SM, SHOP, GAME_STATE
 * and CONST_VALUE. loadMyInfo builds every table, runs the XmlDocument loaders on the same
 * document and sets GLOBAL_SM.isParsingEnd last. Later replies refresh parts of this state, and
 * once NETWORK_KEY_OR holds a key, each reply's signed_key replaces it.
 */
using System;

using System.Collections.Generic;

using System.Xml;

using UnityEngine;

using game.define;



/// <summary>
/// Every member is static, so parsed tables outlive any instance and are shared by every caller.
/// Callers reach them through the class name.
/// </summary>
public class c_xmlLoad : MonoBehaviour {

	


	/// <summary>
	/// Friend ranking rows from FRIENDSINFO, keyed from 0 in document order. loadMyInfo caps them
	/// at 150 entries.
	/// </summary>
	public static Dictionary<int, Dictionary<string,string>> obj2;

	/// <summary>
	/// Mail rows from MESSAGEINFO. loadMyInfo creates this table, and loadMcInfo later clears and
	/// refills it, so loadMcInfo needs loadMyInfo to have run first.
	/// </summary>
	public static Dictionary<int, Dictionary<string,string>> obj3;

	

	/// <summary>
	/// Attributes of each TBOXINFO child, one row per zone in document order. freeKeyXML reads
	/// key_waiting_time from it by zone index.
	/// </summary>
	public static Dictionary<int, Dictionary<string,string>> tBoxObj;

	/// <summary>
	/// Keyed by zone, then by position: the attribute rows of the elements under that zone's first
	/// child.
	/// </summary>
	public static Dictionary<int, Dictionary<int, Dictionary<string,string>>> tBoxObj2;
	
	public static Dictionary<int, Dictionary<string,string>> inviteObj;

    public static Dictionary<int, Dictionary<string, string>> itemInfoObj;

    public static Dictionary<int, Dictionary<string, string>> lifeitemInfoObj;

    public static Dictionary<int, Dictionary<string, string>> itemInGameInfoObj;

    /// <summary>
    /// Keyed by zone: attribute rows from a last child named KEYSENDER. A zone's entry stays empty
    /// when its last child has any other name.
    /// </summary>
    public static Dictionary<int, Dictionary<int, Dictionary<string, string>>> keySenderObj;

    public static Dictionary<int, Dictionary<string, string>> gameInfoObj;

    /// <summary>
    /// Keyed by game node: attribute rows of the elements under that node's first child, filled
    /// alongside gameInfoObj.
    /// </summary>
    public static Dictionary<int, Dictionary<int, Dictionary<string, string>>> rankInfoObj;

    /// <summary>
    /// Every attribute of the game-start SOLITAIRE element. getGameStartXML recreates it on each
    /// call.
    /// </summary>
    public static Dictionary<string, string> InGameInfoObj;

    /// <summary>
    /// EVENT_XMAS attributes. loadMyInfo recreates this only when CONST_VALUE.CHRISTMAS_EVENT_MODE
    /// is on; otherwise it keeps whatever it held, possibly null.
    /// </summary>
    public static Dictionary<string, string> eventObj;

    /// <summary>
    /// EVENT_STD attributes. loadMyInfo recreates this only when CONST_VALUE.STPATRICK_EVENT_MODE
    /// is on.
    /// </summary>
    public static Dictionary<string, string> STDObj;

    public static Dictionary<int, Dictionary<string, string>> GameOptionInfoObj;

    public static Dictionary<int, Dictionary<string, string>> DailyCardnInfoObj;

    /// <summary>
    /// Only getLevelUpdateCheckXML fills this table and the two LevelUpdate tables after it. Their
    /// sources are the children of GAMEOPTION, TBOXINFO and GAMEINFO, in that order.
    /// </summary>
    public static Dictionary<int, Dictionary<string, string>> LevelUpdateGameOptionObj;

    public static Dictionary<int, Dictionary<string, string>> LevelUpdateTboxInfoObj;

    public static Dictionary<int, Dictionary<string, string>> LevelUpdateMapDataObj;
	// [s] Game Collect Coin
	public static int getCollectCoin (string fileName) {
		// Returns the coin attribute of the last SOLITAIRE element as an int. With no such element
		// the string stays null and int.Parse throws ArgumentNullException. A missing attribute
		// throws NullReferenceException.
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, LoadXml does not fetch external DTDs or entities the text might
		// reference.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);
		XmlNodeList mcCache = xmlDoc.GetElementsByTagName("SOLITAIRE");
		
		string collectCoin = null;
	
		// If several SOLITAIRE elements exist, each pass overwrites the value, so the last one
		// wins.
		foreach(XmlNode sData in mcCache) {
			collectCoin = sData.Attributes["coin"].Value;
		}
		
		return int.Parse(collectCoin);
	}
	//[e] Game Collect Coin
	
	//[s] Game Collect Coin_2
	public static int getCollectCoin2 (string fileName) {
		// Same flow as getCollectCoin, but it reads the collect_reward attribute, with the same
		// exceptions on a missing element or attribute.
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);
		XmlNodeList mcCache = xmlDoc.GetElementsByTagName("SOLITAIRE");
		
		string collectCoin = null;
	
		foreach(XmlNode sData in mcCache) {
			collectCoin = sData.Attributes["collect_reward"].Value;
		}
		
		return int.Parse(collectCoin);
	}
	//[e] Game Collect Coin_2
	
	//loading game json file
	public static void loadGameInfo (string fileName) {
        // The `as` cast yields null when the resource is missing or is not a TextAsset, and
        // reading bindata.text then throws.
        TextAsset bindata = Resources.Load(fileName) as TextAsset;
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(bindata.text);
		XmlNodeList gameNode = xmlDoc.GetElementsByTagName("GAMEINFO");
		
		// Only the first GAMEINFO element is read. If there is none, the indexer gives null and
		// ChildNodes throws.
		XmlNodeList node = gameNode [0].ChildNodes;
		
		gameInfoObj = new Dictionary<int, Dictionary<string, string>>();
		Debug.Log("node.Count="+node.Count);
		for(int i=0; i < node.Count;i++){

            // The row key is the child's position. For example, the third child of GAMEINFO
            // becomes gameInfoObj[2], so the XML order fixes every index.
            gameInfoObj[i] = new Dictionary<string, string>();
			
			for(int j = 0; j < node[i].Attributes.Count; j++){
				gameInfoObj[i].Add(node[i].Attributes.Item(j).Name, node[i].Attributes.Item(j).InnerText);
			}
			
		}
	}
	
	/// <summary>
	/// Works like the string overload, but also fills rankInfoObj from the first child of each game
	/// node. loadMyInfo calls it with its already parsed document.
	/// </summary>
	public static void loadGameInfo(XmlDocument xmlDoc)
	{
		XmlNodeList gameNode = xmlDoc.GetElementsByTagName("GAMEINFO");
		
		XmlNodeList node = gameNode[0].ChildNodes;
		
		gameInfoObj = new Dictionary<int, Dictionary<string, string>>();
		rankInfoObj = new Dictionary<int, Dictionary<int, Dictionary<string, string>>>();
		for(int i=0; i < node.Count; i++)
		{	
			gameInfoObj[i] = new Dictionary<string, string>();
			rankInfoObj[i] = new Dictionary<int, Dictionary<string, string>>();
			// FirstChild is null for a game node without children. childNode.ChildNodes then
			// throws inside the try below, leaving that node's rankInfoObj entry empty.
			XmlNode childNode = node[i].FirstChild;
			for(int j = 0; j < node[i].Attributes.Count; j++){
				gameInfoObj[i].Add(node[i].Attributes.Item(j).Name, node[i].Attributes.Item(j).InnerText);
			}
			
			// A failure while reading ranks is swallowed per game node. gameInfoObj[i] is already
			// filled, any rank rows added before the failure stay, and the loop goes on to the
			// next node.
			try {
				for(int k = 0; k < childNode.ChildNodes.Count; k++){
					rankInfoObj[i][k] = new Dictionary<string, string>();
					for(int l = 0; l < childNode.ChildNodes[k].Attributes.Count;l++){
						// Example: a node whose first child holds two elements, each with
						// attributes rank and score, gives rankInfoObj[i][0] and
						// rankInfoObj[i][1], each with those two keys.
						rankInfoObj[i][k].Add(childNode.ChildNodes[k].Attributes.Item(l).Name, childNode.ChildNodes[k].Attributes.Item(l).InnerText);
					}
				}
			}
			catch(Exception e){}	
			
		}
	}
	
	public static void loadTboxInfo(string fileName){
        // Loads the treasure-box tables from a Resources asset. It builds tBoxObj and tBoxObj2 but
        // leaves keySenderObj alone.
        TextAsset bindata = Resources.Load(fileName) as TextAsset;
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(bindata.text);
		XmlNodeList tboxNode = xmlDoc.GetElementsByTagName("TBOXINFO");
		
		XmlNodeList node = tboxNode[0].ChildNodes;
		
		tBoxObj = new Dictionary<int, Dictionary<string, string>>();
		tBoxObj2 = new Dictionary<int, Dictionary<int,Dictionary<string, string>>>();
		
		// The key count is reset here. In this class only freeKeyXML counts it back up.
		GLOBAL_SM.currentKeyCnt = 0;
		
		for(int i=0; i < node.Count;i++){
			tBoxObj[i] = new Dictionary<string, string>();
			tBoxObj2[i] = new Dictionary <int,Dictionary<string, string>>();
			
			for(int j = 0; j < node[i].Attributes.Count; j++){
				tBoxObj[i].Add(node[i].Attributes.Item(j).Name, node[i].Attributes.Item(j).InnerText);
			}
			
			XmlNode childNode = node[i].FirstChild;
			
			// A zone with no children, or a child element with no attributes collection, ends this
			// zone's row parsing silently. Rows already added are kept.
			try {
				for(int k = 0; k < childNode.ChildNodes.Count; k++){
					tBoxObj2[i][k] = new Dictionary<string, string>();
					
					for(int l = 0; l < childNode.ChildNodes[k].Attributes.Count;l++){
						tBoxObj2[i][k].Add(childNode.ChildNodes[k].Attributes.Item(l).Name, childNode.ChildNodes[k].Attributes.Item(l).InnerText);						
					}
				}
			}
			catch(Exception e){}	
		}
	}

	/// <summary>
	/// Rebuilds all three treasure-box tables from an already loaded document.
	/// GLOBAL_SM.currentKeyCnt is reset to 0 and not recounted here.
	/// </summary>
	public static void loadTboxInfo(XmlDocument xmlDoc)
	{
		XmlNodeList tboxNode = xmlDoc.GetElementsByTagName("TBOXINFO");
		
		XmlNodeList node = tboxNode[0].ChildNodes;
		
		tBoxObj = new Dictionary<int, Dictionary<string, string>>();
		keySenderObj = new Dictionary<int, Dictionary<int,Dictionary<string, string>>>();
		tBoxObj2 = new Dictionary<int, Dictionary<int,Dictionary<string, string>>>();
		
		GLOBAL_SM.currentKeyCnt = 0;
		
		for(int i=0; i < node.Count;i++){
			tBoxObj[i] = new Dictionary<string, string>();
			tBoxObj2[i] = new Dictionary <int,Dictionary<string, string>>();
			keySenderObj[i] = new Dictionary <int,Dictionary<string, string>>();
			
			for(int j = 0; j < node[i].Attributes.Count; j++){
				tBoxObj[i].Add(node[i].Attributes.Item(j).Name, node[i].Attributes.Item(j).InnerText);
			}
			
			XmlNode childNode = node[i].FirstChild;
			// When a zone has only one child, FirstChild and LastChild are the same node. If that
			// node is named KEYSENDER, its rows land in both tBoxObj2 and keySenderObj.
			XmlNode childNode2 = node[i].LastChild;
			
			// Box rows and sender rows share one try. An exception while reading box rows skips
			// the KEYSENDER parsing for that zone.
			try {
				for(int k = 0; k < childNode.ChildNodes.Count; k++){
					tBoxObj2[i][k] = new Dictionary<string, string>();
					
					for(int l = 0; l < childNode.ChildNodes[k].Attributes.Count;l++){
						tBoxObj2[i][k].Add(childNode.ChildNodes[k].Attributes.Item(l).Name, childNode.ChildNodes[k].Attributes.Item(l).InnerText);						
					}
				}
				
				if(childNode2.Name == "KEYSENDER"){
					for(int j = 0; j < childNode2.ChildNodes.Count; j++){
						keySenderObj[i][j] = new Dictionary<string, string>();
						
						for(int k = 0; k < childNode2.ChildNodes[j].Attributes.Count;k++){
							// Attributes[k] is the positional indexer, equivalent to Item(k), and
							// Value gives the same text as InnerText for an attribute.
							keySenderObj[i][j].Add(childNode2.ChildNodes[j].Attributes[k].Name, childNode2.ChildNodes[j].Attributes[k].Value);						
						}
					}
				}
			}
			catch(Exception e){}	
		}
	}

	/// <summary>
	/// Refreshes only the mail table from a message reply. obj3 must already exist (loadMyInfo
	/// creates it); otherwise Clear throws before anything is parsed.
	/// </summary>
	public static void loadMcInfo(string fileName){
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);
	    XmlNodeList childNode = xmlDoc.GetElementsByTagName("MESSAGEINFO");

		
		obj3.Clear();
		
		foreach(XmlNode child in childNode){			
			// With several MESSAGEINFO elements the mail count reflects the last one. Rows from
			// later elements replace rows with the same index.
			GLOBAL_SM.s_numOfMail = child.ChildNodes.Count;
			for(int i=0;i<child.ChildNodes.Count;i++){
				obj3[i] = new Dictionary<string,string>();
				for(int j = 0; j < child.ChildNodes[i].Attributes.Count; j++){
					c_util.N_LOG("node.ChildNodes.Attributes.Item(j).Name="+child.ChildNodes[i].Attributes.Item(j).Name);

					obj3[i].Add(child.ChildNodes[i].Attributes.Item(j).Name, child.ChildNodes[i].Attributes.Item(j).InnerText);
					
				}
			}
		}
	}

	/// <summary>
	/// Attributes of the SOLITAIRE element from loadMyInfo. getHalloweenXML and getStartXML later
	/// read its EVENT_VALENTINEDAY entry, and it stays null until loadMyInfo runs.
	/// </summary>
	public static Dictionary<string, string> obj = null;

    //[s] Load Information
    public static void loadMyInfo(string fileName) {
        // Parses the full player reply and resets every table that depends on it. Any exception
        // not caught below ends the method before GLOBAL_SM.isParsingEnd is set, so callers
        // waiting on that flag keep waiting.
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(fileName);

        // The whole reply is handed to Solitaire_option.writeXml with a path under
        // Application.dataPath before any parsing happens.
        string path = Application.dataPath + "/Resources/Xmls/test.xml";
        Solitaire_option.writeXml(path, xmlDoc);

        // GetElementsByTagName matches elements at any depth, and the names are case-sensitive.
        // Sections that are absent give empty lists, and their loops below do nothing.
        XmlNodeList mcResult = xmlDoc.GetElementsByTagName("SOLITAIRE");
        XmlNodeList frList = xmlDoc.GetElementsByTagName("FRIENDSINFO");
        XmlNodeList childNode = xmlDoc.GetElementsByTagName("MESSAGEINFO");
        XmlNodeList mobileItemInfo = xmlDoc.GetElementsByTagName("ITEMINFO");
        XmlNodeList mobileItemInGameInfo = xmlDoc.GetElementsByTagName("ITEMINGAMEINFO");
		XmlNodeList mobileLifeItemInfo = xmlDoc.GetElementsByTagName("LIFEPRICEINFO");
		XmlNodeList mobileInviteInfo = xmlDoc.GetElementsByTagName("INVITEINFO");
        XmlNodeList gameOptionInfo = xmlDoc.GetElementsByTagName("GAMEOPTION");

        XmlNodeList eventInfo = xmlDoc.GetElementsByTagName("EVENT_XMAS");

        XmlNodeList stdEventInfo = xmlDoc.GetElementsByTagName("EVENT_STD");

        XmlNodeList dailyInfo = xmlDoc.GetElementsByTagName("DAILYCARDINFO");
        
        // All tables are replaced by new empty ones, so nothing from an earlier call survives.
        // gameInfoObj, rankInfoObj and the treasure-box tables are recreated inside the two
        // loaders called further down.
        obj = new Dictionary<string, string>();
        obj2 = new Dictionary<int, Dictionary<string, string>>();
        obj3 = new Dictionary<int, Dictionary<string, string>>();
		inviteObj = new Dictionary<int, Dictionary<string, string>>();

        itemInfoObj = new Dictionary<int, Dictionary<string, string>>();
		lifeitemInfoObj = new Dictionary<int, Dictionary<string, string>>();
        itemInGameInfoObj = new Dictionary<int, Dictionary<string, string>>();
        GameOptionInfoObj = new Dictionary<int, Dictionary<string, string>>();

        DailyCardnInfoObj = new Dictionary<int, Dictionary<string, string>>();


        if (CONST_VALUE.CHRISTMAS_EVENT_MODE) {
            try {
                eventObj = new Dictionary<string, string>();
            }
            catch (Exception e) { }
        }

        if (CONST_VALUE.STPATRICK_EVENT_MODE) {
            try {
                STDObj = new Dictionary<string, string>();
            }
            catch (Exception e) { }
        }
        // Attributes of every SOLITAIRE element are merged into obj. If two such elements share an
        // attribute name, Add throws and the whole load stops here.
        foreach (XmlNode node in mcResult) {
            for (int i = 0; i < node.Attributes.Count; i++) {
                obj.Add(node.Attributes.Item(i).Name, node.Attributes.Item(i).InnerText);
            }
        }

        // The raw signed_key goes to NETWORK_KEY_OR and its URL-unescaped form to NETWORK_KEY; for
        // example ab%3Dcd becomes ab=cd. A non-null NETWORK_KEY_OR is what makes later replies
        // read and rotate the key.
        if (obj.ContainsKey("signed_key")) {
            GLOBAL_SM.NETWORK_KEY_OR = obj["signed_key"];
            GLOBAL_SM.NETWORK_KEY = WWW.UnEscapeURL(obj["signed_key"]);
        } 
        else {
            Debug.Log("NO SINGED_KEY PARAM");
        }

        foreach(XmlNode node in frList){
			GLOBAL_SM.s_numOfRankinList = node.ChildNodes.Count;
			
			// Only the first 150 friends are kept, and the count field holds the capped number.
			// For example, 200 children give rows 0 to 149 and s_numOfRankinList = 150.
			if(GLOBAL_SM.s_numOfRankinList > 150){
				GLOBAL_SM.s_numOfRankinList = 150;
			}
								
			for(int i=0;i<GLOBAL_SM.s_numOfRankinList;i++){
								
				obj2[i] = new Dictionary<string,string>();				
				for(int j = 0; j < node.ChildNodes[i].Attributes.Count; j++){
					
					
					obj2[i].Add(node.ChildNodes[i].Attributes.Item(j).Name, 
					            node.ChildNodes[i].Attributes.Item(j).InnerText);
					
				}						
			}
		}
		
		foreach(XmlNode node in childNode){
			
			// Same parsing as loadMcInfo, applied to the full reply. Each attribute is also logged
			// through c_util.N_LOG.
			GLOBAL_SM.s_numOfMail = node.ChildNodes.Count;
			c_util.N_LOG("GLOBAL_SM.s_numOfMail=" + GLOBAL_SM.s_numOfMail);
			
			
			for(int i=0;i<node.ChildNodes.Count;i++){
				
				obj3[i] = new Dictionary<string,string>();
				for(int j = 0; j < node.ChildNodes[i].Attributes.Count; j++){
					
					c_util.N_LOG(string.Empty +
						node.ChildNodes[i].Attributes.Item(j).Name+"="+
						node.ChildNodes[i].Attributes.Item(j).InnerText);

					obj3[i].Add(node.ChildNodes[i].Attributes.Item(j).Name, 
					            node.ChildNodes[i].Attributes.Item(j).InnerText);
					
				}
				
			}
		}


        // Both loaders reuse this document. A missing GAMEINFO or TBOXINFO element makes them
        // throw, which stops loadMyInfo before the shop reset and everything after it.
        loadGameInfo(xmlDoc);

        loadTboxInfo(xmlDoc);


        //[s] Mobile Item Info Setting

        for (int i = 0; i < 6; i++) {
            SHOP.SHOP_PURCHASED[i] = false;
        }

        SHOP.MORE_ENERGY_ON = false;
        SHOP.ONEDAY_ENERGY_ON = false;
        SHOP.INFINITE_ENERGY_ON = false;
 

        foreach (XmlNode node in mobileItemInfo) {
            for (int i = 0; i < node.ChildNodes.Count; i++) {
                itemInfoObj[i] = new Dictionary<string, string>();
                for (int j = 0; j < node.ChildNodes[i].Attributes.Count; j++) {
                    itemInfoObj[i].Add(node.ChildNodes[i].Attributes.Item(j).Name, node.ChildNodes[i].Attributes.Item(j).InnerText);
                }
                // iid decides which global a row updates. Rows with other iids are only stored in
                // itemInfoObj. Each key read in a branch must exist; a missing key throws
                // KeyNotFoundException and stops loadMyInfo.
                switch (int.Parse(itemInfoObj[i]["iid"])){
                    case 4:
                        // iids 4 to 7 copy leftCount straight into a counter. For example, iid 5
                        // with leftCount 3 sets the hammer count to 3.
                        GLOBAL_SM.item_friendCard_cnt = Int32.Parse(itemInfoObj[i]["leftCount"]);
						break;
                    case 5:
                        SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER] = Int32.Parse(itemInfoObj[i]["leftCount"]);
                        break;
                    case 6:
                        SHOP.INGAME_ITEM_COUNT[SHOP.WAND] = Int32.Parse(itemInfoObj[i]["leftCount"]);
                        break;
                    case 7:
                        SHOP.INGAME_ITEM_COUNT[SHOP.MAGNET] = Int32.Parse(itemInfoObj[i]["leftCount"]);
                        break;
                    case 8:
                        // For iids 8 to 13, any nonzero leftCount marks the item purchased. onsale
                        // equal to 1 replaces the store price with sale_price. Any other onsale
                        // value leaves the earlier price and sale flag as they are.
                        if (Int32.Parse(itemInfoObj[i]["leftCount"]) != 0) {
                            SHOP.SHOP_PURCHASED[SHOP.HIGHLIGHT] = true;
                        }
                        if (Int32.Parse(itemInfoObj[i]["onsale"]) == 1) {
                            SHOP.PETESSTORE_PRICE[SHOP.HIGHLIGHT] = Int32.Parse(itemInfoObj[i]["sale_price"]);
                            SHOP.SHOP_ONSALE[SHOP.HIGHLIGHT] = true;
                        }
                        break;
                    case 9: //Energy+
                        // Energy+ counts as owned when either a count or a remaining time is left,
                        // and it raises GAME_STATE.LIFE_MAX to 8. This method does not lower
                        // LIFE_MAX.
                        if (Int32.Parse(itemInfoObj[i]["leftCount"]) != 0 || Int32.Parse(itemInfoObj[i]["leftTime"]) != 0) {
                            SHOP.SHOP_PURCHASED[SHOP.LIFEUP] = true;
                            SHOP.MORE_ENERGY_ON = true;
                            GAME_STATE.LIFE_MAX = 8;
                        }
                        if (Int32.Parse(itemInfoObj[i]["onsale"]) == 1) {
                            SHOP.PETESSTORE_PRICE[SHOP.LIFEUP] = Int32.Parse(itemInfoObj[i]["sale_price"]);
                            SHOP.SHOP_ONSALE[SHOP.LIFEUP] = true;
                        }
                        break;
                    case 10: //Coin+
                        if (Int32.Parse(itemInfoObj[i]["leftCount"]) != 0) {
                            SHOP.SHOP_PURCHASED[SHOP.COINUP] = true;
                        }
                        if (Int32.Parse(itemInfoObj[i]["onsale"]) == 1) {
                            // Example: iid 10 with leftCount 2, onsale 1 and sale_price 90 sets
                            // SHOP_PURCHASED[COINUP], PETESSTORE_PRICE[COINUP] = 90 and
                            // SHOP_ONSALE[COINUP].
                            SHOP.PETESSTORE_PRICE[SHOP.COINUP] = Int32.Parse(itemInfoObj[i]["sale_price"]);
                            SHOP.SHOP_ONSALE[SHOP.COINUP] = true;
                        }
                        break;
                    case 11: //Card Flip
                        if (Int32.Parse(itemInfoObj[i]["leftCount"]) != 0) {
                            SHOP.SHOP_PURCHASED[SHOP.FLIP] = true;
                        }
                        if (Int32.Parse(itemInfoObj[i]["onsale"]) == 1) {
                            SHOP.PETESSTORE_PRICE[SHOP.FLIP] = Int32.Parse(itemInfoObj[i]["sale_price"]);
                            SHOP.SHOP_ONSALE[SHOP.FLIP] = true;
                        }
                        break;
                    case 12://Score+
                        if (Int32.Parse(itemInfoObj[i]["leftCount"]) != 0) {
                            SHOP.SHOP_PURCHASED[SHOP.SCOREUP] = true;
                        }
                        if (Int32.Parse(itemInfoObj[i]["onsale"]) == 1) {
                            SHOP.PETESSTORE_PRICE[SHOP.SCOREUP] = Int32.Parse(itemInfoObj[i]["sale_price"]);
                            SHOP.SHOP_ONSALE[SHOP.SCOREUP] = true;
                        }
                        break;
                    case 13://Hold
                        if (Int32.Parse(itemInfoObj[i]["leftCount"]) != 0) {
                            SHOP.SHOP_PURCHASED[SHOP.HOLD_PLUS] = true;
                        }
                        if (Int32.Parse(itemInfoObj[i]["onsale"]) == 1) {
                            SHOP.PETESSTORE_PRICE[SHOP.HOLD_PLUS] = Int32.Parse(itemInfoObj[i]["sale_price"]);
                            SHOP.SHOP_ONSALE[SHOP.HOLD_PLUS] = true;
                        }
                        break;
                }
            }	
		}

        
        //[e] Mobile Item Info Setting

		//[s] LIFE ITEM INFO
 		foreach (XmlNode node in mobileLifeItemInfo) {
            for (int i = 0; i < node.ChildNodes.Count; i++) {
                lifeitemInfoObj[i] = new Dictionary<string, string>();
                for (int j = 0; j < node.ChildNodes[i].Attributes.Count; j++) {
                    lifeitemInfoObj[i].Add(node.ChildNodes[i].Attributes.Item(j).Name, node.ChildNodes[i].Attributes.Item(j).InnerText);
                }
                // lid maps to slots: lids 1 to 6 use LIFESTORE_PRICE and LIFE_ONSALE at index lid
                // − 1, and lids 7 to 9 use the update arrays at index lid − 7. For example, lid 8
                // writes LIFESTORE_UPDATE_PRICE[1].
                switch (int.Parse(lifeitemInfoObj[i]["lid"])){
					case 1:
                        if (Int32.Parse(lifeitemInfoObj[i]["onsale"]) == 1) {
                            SHOP.LIFESTORE_PRICE[0] = Int32.Parse(lifeitemInfoObj[i]["sale_price"]);
                            SHOP.LIFE_ONSALE[0] = true;
                        }
                        break;
                    case 2:
                        if (Int32.Parse(lifeitemInfoObj[i]["onsale"]) == 1) {
                            SHOP.LIFESTORE_PRICE[1] = Int32.Parse(lifeitemInfoObj[i]["sale_price"]);
                            SHOP.LIFE_ONSALE[1] = true;
                        }
                        break;
                    case 3:
                        if (Int32.Parse(lifeitemInfoObj[i]["onsale"]) == 1) {
                            SHOP.LIFESTORE_PRICE[2] = Int32.Parse(lifeitemInfoObj[i]["sale_price"]);
                            SHOP.LIFE_ONSALE[2] = true;
                        }
                        break;
                    case 4://more energy
                        if (Int32.Parse(lifeitemInfoObj[i]["onsale"]) == 1) {
                            SHOP.LIFESTORE_PRICE[3] = Int32.Parse(lifeitemInfoObj[i]["sale_price"]);
                            SHOP.LIFE_ONSALE[3] = true;
                        }
                        // lid 4 applies the same ownership effect as ITEMINFO iid 9. Either table
                        // alone can switch more-energy on and set LIFE_MAX to 8.
                        if (Int32.Parse(lifeitemInfoObj[i]["leftCount"]) != 0 || Int32.Parse(lifeitemInfoObj[i]["leftTime"]) != 0) {
                            SHOP.SHOP_PURCHASED[SHOP.LIFEUP] = true;
                            SHOP.MORE_ENERGY_ON = true;
                            GAME_STATE.LIFE_MAX = 8;
                        }
                        break;
                    case 5://one day energy
                        if (Int32.Parse(lifeitemInfoObj[i]["onsale"]) == 1) {
                            SHOP.LIFESTORE_PRICE[4] = Int32.Parse(lifeitemInfoObj[i]["sale_price"]);
                            SHOP.LIFE_ONSALE[4] = true;
                        }
                        // One-day and infinite energy only set their mode flags, which were
                        // cleared at the shop reset above.
                        if (Int32.Parse(lifeitemInfoObj[i]["leftCount"]) != 0 || Int32.Parse(lifeitemInfoObj[i]["leftTime"]) != 0) {
                            SHOP.ONEDAY_ENERGY_ON = true;
                        }
                        break;
                    case 6://infinite energy
                        if (Int32.Parse(lifeitemInfoObj[i]["onsale"]) == 1) {
                            SHOP.LIFESTORE_PRICE[5] = Int32.Parse(lifeitemInfoObj[i]["sale_price"]);
                            SHOP.LIFE_ONSALE[5] = true;
                        }
                        if (Int32.Parse(lifeitemInfoObj[i]["leftCount"]) != 0 || Int32.Parse(lifeitemInfoObj[i]["leftTime"]) != 0) {
                            SHOP.INFINITE_ENERGY_ON = true;
                        }
                        break;
					case 7://life update
						if (Int32.Parse(lifeitemInfoObj[i]["onsale"]) == 1) {
							SHOP.LIFESTORE_UPDATE_PRICE[0] = Int32.Parse(lifeitemInfoObj[i]["sale_price"]);
							SHOP.LIFE_UPDATE_ONSALE[0] = true;
						}
						break;
					case 8://more energy update
						if (Int32.Parse(lifeitemInfoObj[i]["onsale"]) == 1) {
							SHOP.LIFESTORE_UPDATE_PRICE[1] = Int32.Parse(lifeitemInfoObj[i]["sale_price"]);
							SHOP.LIFE_UPDATE_ONSALE[1] = true;
						}
						break;
					case 9://one day update
						if (Int32.Parse(lifeitemInfoObj[i]["onsale"]) == 1) {
							SHOP.LIFESTORE_UPDATE_PRICE[2] = Int32.Parse(lifeitemInfoObj[i]["sale_price"]);
							SHOP.LIFE_UPDATE_ONSALE[2] = true;
						}
						break;						
                }
			}	
		}
		//[e] LIFE ITEM INFO
		
		
        //[s] Mobile Item In Game Info Setting
        foreach (XmlNode node in mobileItemInGameInfo) {
			// In-game item and invite rows are stored as attribute maps only, with no side effects
			// on shop or game state.
			for(int i=0;i<node.ChildNodes.Count;i++){		
				itemInGameInfoObj[i] = new Dictionary<string,string>();		
				for(int j = 0; j < node.ChildNodes[i].Attributes.Count; j++){					
					itemInGameInfoObj[i].Add(node.ChildNodes[i].Attributes.Item(j).Name, node.ChildNodes[i].Attributes.Item(j).InnerText);						
				}						
			}
		}


        foreach (XmlNode node in mobileInviteInfo) {
			for(int i=0;i<node.ChildNodes.Count;i++){		
				inviteObj[i] = new Dictionary<string,string>();		
				for(int j = 0; j < node.ChildNodes[i].Attributes.Count; j++){					
					inviteObj[i].Add(node.ChildNodes[i].Attributes.Item(j).Name, node.ChildNodes[i].Attributes.Item(j).InnerText);						
				}						
			}
		}
        //[e] Mobile Item In Game Info Setting


        //[s] Game Option Setting
        foreach (XmlNode node in gameOptionInfo) {
            for (int i = 0; i < node.ChildNodes.Count; i++) {
                GameOptionInfoObj[i] = new Dictionary<string, string>();
                for (int j = 0; j < node.ChildNodes[i].Attributes.Count; j++) {
                    GameOptionInfoObj[i].Add(node.ChildNodes[i].Attributes.Item(j).Name, node.ChildNodes[i].Attributes.Item(j).InnerText);
                }

                // ContainsValue checks attribute values, not names. For example, a row with some
                // attribute equal to BONUS_TERM and value="600" sets life_time_tick to 600, but
                // only in Valentine mode.
                if (CONST_VALUE.VALENTINEDAY_EVENT_MODE && GameOptionInfoObj[i].ContainsValue("BONUS_TERM")) {
                    CONST_VALUE.life_time_tick = Int32.Parse(GameOptionInfoObj[i]["value"]);
                }
            }
        }
        //[e] Game Option Setting
        
        //[s] Daily Card Setting
        foreach (XmlNode node in dailyInfo) {
            // Daily card rows are stored as attribute maps only.
            for (int i = 0; i < node.ChildNodes.Count; i++) {
                DailyCardnInfoObj[i] = new Dictionary<string, string>();
                for (int j = 0; j < node.ChildNodes[i].Attributes.Count; j++) {
                    DailyCardnInfoObj[i].Add(node.ChildNodes[i].Attributes.Item(j).Name, node.ChildNodes[i].Attributes.Item(j).InnerText);
                }
            }
        }
        //[e] Daily Card Setting

        //[s] event_xmas 이벤트 설정 초기화
        if (CONST_VALUE.CHRISTMAS_EVENT_MODE) {
            try {
                // eventObj was created only under this same mode check above, so it is non-null
                // here. A repeated attribute name throws inside the try and leaves the rows added
                // before it.
                foreach (XmlNode node in eventInfo) {

                    for (int j = 0; j < node.Attributes.Count; j++) {
                        eventObj.Add(node.Attributes.Item(j).Name, node.Attributes.Item(j).InnerText);
                    }

                }
            }
            catch (Exception e) { }
        }
        //[e] event_xmas 이벤트 설정 초기화


        //[s] STD 이벤트 설정 초기화
        if (CONST_VALUE.STPATRICK_EVENT_MODE) {
            try {
                foreach (XmlNode node in stdEventInfo) {

                    for (int j = 0; j < node.Attributes.Count; j++) {
                        STDObj.Add(node.Attributes.Item(j).Name, node.Attributes.Item(j).InnerText);
                    }

                }
            }
            catch (Exception e) { }
        }
        //[e] STD 이벤트 설정 초기화
        GLOBAL_SM.isParsingEnd = true; ///Parsing End!
    }
    //[e] Load Information





	//[s] Return Main Part
	public static int[] getClearXML(string fileName){
		// Returns [jewel, reward_coin, star_point, coin] from the last SOLITAIRE element. Any of
		// those four attributes missing throws with no catch, and no key rotation happens.
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);
		XmlNodeList mcCache = xmlDoc.GetElementsByTagName("SOLITAIRE");
		int[] returnInt = new int[4];
		
		string jewelCnt = null;
		string coinCnt = null;
		string starPoint = null;
		string coin = null;
		string signedkey = null;
		
		foreach(XmlNode sData in mcCache){
			jewelCnt = sData.Attributes["jewel"].Value;
			coinCnt = sData.Attributes["reward_coin"].Value;
			starPoint = sData.Attributes["star_point"].Value;
			coin = sData.Attributes["coin"].Value;
			
			// signed_key is read only once a key already exists. A missing signed_key is swallowed
			// and leaves the current key in place.
			if(GLOBAL_SM.NETWORK_KEY_OR != null){
				try{
					signedkey = sData.Attributes["signed_key"].Value;
				}
				catch(Exception e){}
			}
			try{
				// Each optional attribute has its own try, so a missing
				// event_thanksgiving_userinfo does not stop game_level from being read.
				GLOBAL_SM.Thanks_Total_Count = int.Parse(sData.Attributes["event_thanksgiving_userinfo"].Value);
			}
			catch(Exception e){}

            try {
                GLOBAL_SM.max_end_level = int.Parse(sData.Attributes["game_level"].Value);
            }
            catch (Exception e) { }
        }
		
		
		returnInt[0] = int.Parse(jewelCnt);
		returnInt[1] = int.Parse(coinCnt);
		returnInt[2] = int.Parse(starPoint);
		returnInt[3] = int.Parse(coin);

        if (GLOBAL_SM.NETWORK_KEY_OR != null && signedkey != null)
		{
			try{
				GLOBAL_SM.NETWORK_KEY_OR = signedkey;
				GLOBAL_SM.NETWORK_KEY = WWW.UnEscapeURL(signedkey);
			}
			catch(Exception e){}
		}	
		
		return returnInt;
	}

	/// <summary>
	/// Updates event state from one reply: Halloween, Christmas, Valentine, game sync and
	/// EVENT_STD. Each block has its own catch, so a failure in one block leaves the blocks after
	/// it running.
	/// </summary>
	public static void getHalloweenXML(string fileName){
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);

		try{
			XmlNodeList mcCache = xmlDoc.GetElementsByTagName("EVENTHALLOWEEN");
	        foreach(XmlNode sData in mcCache){
				// Both ticket counts are required. A missing one jumps to the outer catch and also
				// skips the EVENTHALLOWEENREWARD part below.
				GLOBAL_SM.Halloween_Total_Count = int.Parse(sData.Attributes["total_ticket_count"].Value);
				GLOBAL_SM.Halloween_Count = int.Parse(sData.Attributes["now_ticket_count"].Value);
				
				// Clearing before replacing also empties the old dictionary for any code still
				// holding a reference to it.
				if(GLOBAL_SM.Halloween_Reward != null)
					GLOBAL_SM.Halloween_Reward.Clear();
				GLOBAL_SM.Halloween_Reward = new Dictionary<int, Dictionary<string, string>>();
				
				for(int i=0; i < sData.ChildNodes.Count; i++){
					GLOBAL_SM.Halloween_Reward[i] = new Dictionary<string, string>();
					for(int j = 0; j < sData.ChildNodes[i].Attributes.Count; j++){
						GLOBAL_SM.Halloween_Reward[i].Add
							(sData.ChildNodes[i].Attributes.Item(j).Name, sData.ChildNodes[i].Attributes.Item(j).InnerText);
					}
				}
				
			}
			
			XmlNodeList mcSpecialCoin = xmlDoc.GetElementsByTagName("EVENTHALLOWEENREWARD");
	        foreach(XmlNode sData in mcSpecialCoin){
				if(GLOBAL_SM.Halloween_RewardPopup != null)
					GLOBAL_SM.Halloween_RewardPopup.Clear();
				GLOBAL_SM.Halloween_RewardPopup = new Dictionary<string, string>();
				
				for(int i=0; i < sData.Attributes.Count; i++){
					GLOBAL_SM.Halloween_RewardPopup.Add
							(sData.Attributes.Item(i).Name, sData.Attributes.Item(i).InnerText);
					// The reward flag is set only when EVENTHALLOWEENREWARD has at least one
					// attribute.
					GLOBAL_SM.bHalloween_Reward = true;
				}
			}
		}
		catch(Exception e){}	
		
		
		
		if(CONST_VALUE.CHRISTMAS_EVENT_MODE)
		{
			try{
				XmlNodeList xmlXmas = xmlDoc.GetElementsByTagName("EVENT_XMAS");
				
				foreach(XmlNode node in xmlXmas){
					try{
						// event_time is a count of seconds, and the end moment is now plus that
						// count. For example, 3600 gives a time one hour ahead and turns the event
						// on, while 0 or less turns it off.
						GLOBAL_SM.Christmas_Event_Time = float.Parse(node.Attributes["event_time"].Value);
						GLOBAL_SM.christmas_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Christmas_Event_Time);
						if(GLOBAL_SM.Christmas_Event_Time > 0.0f){
							GLOBAL_SM.Christmas_Event = true;
						}
						else{
							GLOBAL_SM.Christmas_Event = false;
						}
					
						//[s] 크리스마스 이벤트 스킨 시간 초기화
						if(node.Attributes["skin_expire_time"] != null)
						{
							GLOBAL_SM.Christmas_Event_Card_Skin_Time = float.Parse(node.Attributes["skin_expire_time"].Value);
							GLOBAL_SM.christmas_skin_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Christmas_Event_Card_Skin_Time);
							if(GLOBAL_SM.Christmas_Event_Card_Skin_Time > 0.0f){
								GLOBAL_SM.Christmas_Card_Skin = true;
							}
							else{
								GLOBAL_SM.Christmas_Card_Skin = false;
							}
						}
					}catch(Exception e){}

					try {
						// Rewards are read only when both flags are already true. getStartXML sets
						// bChristmas_InGame_Reward when it sees EVENT_XMAS.
						if (GLOBAL_SM.bChristmas_InGame_Reward == true && GLOBAL_SM.bChristmas_InGame == true) {
							GLOBAL_SM.Christmas_Total_Count = int.Parse(node.Attributes["now_ticket_count"].Value);
							if (GLOBAL_SM.Christmas_Play_RewardPopup != null){
								GLOBAL_SM.Christmas_Play_RewardPopup.Clear();
		                    }

		                    if(GLOBAL_SM.Christmas_Skin_RewardPopup != null){
								GLOBAL_SM.Christmas_Skin_RewardPopup.Clear();
		                    }

		                    if (GLOBAL_SM.Christmas_Tree_RewardPopup != null){
								GLOBAL_SM.Christmas_Tree_RewardPopup.Clear();
		                    }

		                    // All three popup maps are recreated before any is filled, so a reward
		                    // tag absent from this reply leaves its map empty.
		                    GLOBAL_SM.Christmas_Play_RewardPopup = new Dictionary<string, string>();
		                    GLOBAL_SM.Christmas_Skin_RewardPopup = new Dictionary<string, string>();
		                    GLOBAL_SM.Christmas_Tree_RewardPopup = new Dictionary<string, string>();
							try{
								// play_reward, skin_reward and tree_reward are matched anywhere in
								// the document. Each has its own try, so one failing does not
								// block the others.
								XmlNodeList mcSpecialCoin1 = xmlDoc.GetElementsByTagName("play_reward");
					        	foreach(XmlNode sData in mcSpecialCoin1){
									for(int i=0; i < sData.Attributes.Count; i++){
										GLOBAL_SM.Christmas_Play_RewardPopup.Add
												(sData.Attributes.Item(i).Name, sData.Attributes.Item(i).InnerText);
									}
								}
							}catch(Exception e){}

							try{
								XmlNodeList mcSpecialCoin2 = xmlDoc.GetElementsByTagName("skin_reward");
					        	foreach(XmlNode sData in mcSpecialCoin2){
									for(int i=0; i < sData.Attributes.Count; i++){
										GLOBAL_SM.Christmas_Skin_RewardPopup.Add
												(sData.Attributes.Item(i).Name, sData.Attributes.Item(i).InnerText);
									}
								}
							}catch(Exception e){}

							try{
								XmlNodeList mcSpecialCoin3 = xmlDoc.GetElementsByTagName("tree_reward");
					        	foreach(XmlNode sData in mcSpecialCoin3){
									for(int i=0; i < sData.Attributes.Count; i++){
										GLOBAL_SM.Christmas_Tree_RewardPopup.Add
												(sData.Attributes.Item(i).Name, sData.Attributes.Item(i).InnerText);
									}
								}
							}catch(Exception e){}
						}
					}catch(Exception e){}
				}
			}catch(Exception e){}
		}

		
		if(CONST_VALUE.VALENTINEDAY_EVENT_MODE)
		{
			try{	
				// This reads obj from loadMyInfo, not the current reply. A missing key throws
				// KeyNotFoundException into the catch, leaving the Valentine fields unchanged. The
				// event flag is only ever switched on here.
				if(obj["EVENT_VALENTINEDAY"] != null){
					GLOBAL_SM.Valentineday_Event_Sale_Time = float.Parse(obj["EVENT_VALENTINEDAY"]);
					GLOBAL_SM.valentineday_event_sale_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Valentineday_Event_Sale_Time);
					if(GLOBAL_SM.Valentineday_Event_Sale_Time > 0.0f){
						GLOBAL_SM.Valentineday_Event = true;
					}
				}
			}catch(Exception e){}
		}
		
		// Runs only when a sync event is already marked active.
		if(GLOBAL_SM.Sync_Event){
			try{
				XmlNodeList mcSyncEvent = xmlDoc.GetElementsByTagName("SOLITAIRE");
		        foreach(XmlNode sData in mcSyncEvent){
					GLOBAL_SM.bSync_Event_Quit = false;
					
					
		        	// The left time and play count are required. If either is missing, the catch
		        	// skips the reassignment below.
		        	GLOBAL_SM.Sync_Event_Time = int.Parse(sData.Attributes["EVENT_GAMESYNC_LEFT_TIME"].Value);
					GLOBAL_SM.sync_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Sync_Event_Time);
					
		        	GLOBAL_SM.Sync_Event_Play_Remain_Count = int.Parse(sData.Attributes["EVENT_GAMESYNC_LEFT_PLAY_COUNT"].Value);
					try{
						if(int.Parse(sData.Attributes["EVENT_GAMESYNC_REWARD_JEWEL"].Value) > 0){
							GLOBAL_SM.bSync_Event_Result = true;
						}	
					}catch(Exception e){}			        	
		        }
				
		        // Sync_Event is set to true only when both values are positive; otherwise it keeps
		        // its earlier value.
		        if(GLOBAL_SM.Sync_Event_Time > 0 && GLOBAL_SM.Sync_Event_Play_Remain_Count > 0){
		        	GLOBAL_SM.Sync_Event = true;
				}
			}catch(Exception e){}
		}
		
		try{
			// Unlike getStartXML, this block runs whatever the value of
			// CONST_VALUE.STPATRICK_EVENT_MODE.
			XmlNodeList xmlSTD = xmlDoc.GetElementsByTagName("EVENT_STD");
			
			foreach(XmlNode node in xmlSTD){
				GLOBAL_SM.Patrick_Event_Time = int.Parse(node.Attributes["eventTime"].Value);
				GLOBAL_SM.patrick_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Patrick_Event_Time);
				if(GLOBAL_SM.Patrick_Event_Time > 0){
					GLOBAL_SM.Patrick_Event = true;
				}
				
				GLOBAL_SM.Patrick_Card_Count_3 = int.Parse(node.Attributes["now_card_count_3"].Value);
				GLOBAL_SM.Patrick_Card_Count_4 = int.Parse(node.Attributes["now_card_count_4"].Value);
				
				// isSkin equal to 1 means true, and any other value means false.
				GLOBAL_SM.bPatrick_Skin_Card = (node.Attributes["isSkin"].Value == "1") ? true : false;
				GLOBAL_SM.Patrick_InGame_Card = int.Parse(node.Attributes["eventCard"].Value);
				
				if(GLOBAL_SM.Patrick_Reward_Popup != null)
					GLOBAL_SM.Patrick_Reward_Popup.Clear();
				GLOBAL_SM.Patrick_Reward_Popup = new Dictionary<string, string>();
				// Attributes of all children are merged into one popup map. A name repeated across
				// children throws into the outer catch, keeping the entries added before it.
				for(int i=0;i<node.ChildNodes.Count;i++){
					for(int j = 0; j < node.ChildNodes[i].Attributes.Count; j++){
						GLOBAL_SM.bPatrick_Reward = true;
						GLOBAL_SM.Patrick_Reward_Popup.Add(node.ChildNodes[i].Attributes.Item(j).Name, 
						           node.ChildNodes[i].Attributes.Item(j).InnerText);
					}						
				}
			}
		}catch(Exception e){}
		
	}

	/// <summary>
	/// Reads the state and count of the thanksgiving event. The reward popup map receives every
	/// SOLITAIRE attribute, including state, coin and jewel.
	/// </summary>
	public static void getThanksXML(string fileName){
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);

		try{
			XmlNodeList mcCache = xmlDoc.GetElementsByTagName("SOLITAIRE");
	        foreach(XmlNode sData in mcCache){
				// These two attributes are required. A missing one skips the popup map and the
				// coin and jewel updates below.
				GLOBAL_SM.Thanks_State = int.Parse(sData.Attributes["state"].Value);
				GLOBAL_SM.Thanks_Total_Count = int.Parse(sData.Attributes["event_thanksgiving_userinfo"].Value);
			
				if(GLOBAL_SM.Thanks_RewardPopup != null)
					GLOBAL_SM.Thanks_RewardPopup.Clear();
				GLOBAL_SM.Thanks_RewardPopup = new Dictionary<string, string>();
				
				for(int i=0; i < sData.Attributes.Count; i++){
					GLOBAL_SM.Thanks_RewardPopup.Add
							(sData.Attributes.Item(i).Name, sData.Attributes.Item(i).InnerText);
				}

                GLOBAL_SM.coinCnt = int.Parse(sData.Attributes["coin"].Value);
                GLOBAL_SM.jewelCnt = int.Parse(sData.Attributes["jewel"].Value);

            }
		}
		catch(Exception e){}	
	}

	//[s] Return usual xml
    public static string getStartXML(string fileName) {
		c_util.N_LOG("getStartXML");
		
        XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);
		XmlNodeList gameStart = xmlDoc.GetElementsByTagName("SOLITAIRE");
		
        string sessionKey = null;
		string signedKey = null;
		
		foreach(XmlNode sData in gameStart){
            try {
                GLOBAL_SM.str_ca_Command = sData.Attributes["ca_command"].Value;
            }
            catch (Exception e) { }

            try {
                sessionKey = sData.Attributes["session_key"].Value;

                // The signed key is fetched only when a key exists. It sits in the same try as
                // session_key, so a missing session_key also skips it.
                if (GLOBAL_SM.NETWORK_KEY_OR != null) {
                    signedKey = sData.Attributes["signed_key"].Value;
                }
            }
            catch(Exception e){}
			
			try{
				if(GLOBAL_SM.Halloween_Event)
				{
					// The flag is cleared first, so a missing attribute leaves the event off.
					// event_halloween equal to "n" turns it off; any other value, for example "y",
					// turns it on.
					GLOBAL_SM.Halloween_Event = false; //중복 방지 2
					try{
						GLOBAL_SM.Halloween_Event = (sData.Attributes["event_halloween"].Value == "n") ? false : true;
						GLOBAL_SM.Halloween_Pro = int.Parse(sData.Attributes["event_halloween_prob"].Value);
					}catch(Exception e){}
				}
			}catch(Exception e){}
			
			try{
				if(GLOBAL_SM.Thanks_Event)
				{
					GLOBAL_SM.Thanks_Event = false; //중복 방지 3
					try{
						// The flag is set back to true before the time is parsed. If
						// event_thanksgiving is missing, the event stays on. A time of 0 turns it
						// off again.
						GLOBAL_SM.Thanks_Event = true;
						GLOBAL_SM.Thanks_Event_Time = int.Parse(sData.Attributes["event_thanksgiving"].Value);
						GLOBAL_SM.thanks_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Thanks_Event_Time);
						GLOBAL_SM.Thanks_Card_Amount = int.Parse(sData.Attributes["event_thanksgiving_card_amount"].Value);
						GLOBAL_SM.Thanks_Count = 0;
						if(GLOBAL_SM.Thanks_Event_Time == 0){
							GLOBAL_SM.Thanks_Event = false;
						}
					}catch(Exception e){}
				}
			}catch(Exception e){}
			
			try{
				// Refreshes the skin timer only while the Christmas event is already active. The
				// same attribute is also read by getHalloweenXML from EVENT_XMAS.
				if(GLOBAL_SM.Christmas_Event)
				{
					
					//[s] 크리스마스 이벤트 스킨 시간 초기화
					if(sData.Attributes["skin_expire_time"] != null)
					{
						try{
							GLOBAL_SM.Christmas_Event_Card_Skin_Time = float.Parse(sData.Attributes["skin_expire_time"].Value);
							GLOBAL_SM.christmas_skin_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Christmas_Event_Card_Skin_Time);
							if(GLOBAL_SM.Christmas_Event_Card_Skin_Time > 0.0f){
								GLOBAL_SM.Christmas_Card_Skin = true;
							}
							else{
								GLOBAL_SM.Christmas_Card_Skin = false;
							}
						}catch(Exception e){}
					}
					//[e] 크리스마스 이벤트 스킨 시간 초기화
				}
				
			}catch(Exception e){}
			
			if(CONST_VALUE.VALENTINEDAY_EVENT_MODE)
			{
				try{
					// Reads obj from loadMyInfo on each pass over SOLITAIRE elements, not from
					// this reply.
					if(obj["EVENT_VALENTINEDAY"] != null){
						GLOBAL_SM.Valentineday_Event_Sale_Time = float.Parse(obj["EVENT_VALENTINEDAY"]);
						GLOBAL_SM.valentineday_event_sale_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Valentineday_Event_Sale_Time);
						if(GLOBAL_SM.Valentineday_Event_Sale_Time > 0.0f){
							GLOBAL_SM.Valentineday_Event = true;
						}					
					}
				}catch(Exception e){}
			}
		}
		
		if(GLOBAL_SM.NETWORK_KEY_OR != null && signedKey != null)
		{
			try{
				GLOBAL_SM.NETWORK_KEY_OR = signedKey;
				GLOBAL_SM.NETWORK_KEY = WWW.UnEscapeURL(signedKey);
			}
			catch(Exception e){}
		}
		if(CONST_VALUE.CHRISTMAS_EVENT_MODE)
		{
			XmlNodeList xmlXmas = xmlDoc.GetElementsByTagName("EVENT_XMAS");
			try{
				foreach(XmlNode node in xmlXmas){
					try{
						// Uses the same seconds-from-now rule as getHalloweenXML for event_time.
						GLOBAL_SM.Christmas_Event_Time = float.Parse(node.Attributes["event_time"].Value);
						GLOBAL_SM.christmas_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Christmas_Event_Time);
						if(GLOBAL_SM.Christmas_Event_Time > 0.0f){
							GLOBAL_SM.Christmas_Event = true;
						}
						else{
							GLOBAL_SM.Christmas_Event = false;
						}
					}catch(Exception e){}
					
					
					// star and combo are outside the inner try. If one is missing, the outer catch
					// skips the mission list and reward fields for every remaining EVENT_XMAS
					// element.
					GLOBAL_SM.n_Christmas_Sub_Star = int.Parse(node.Attributes["star"].Value);
					GLOBAL_SM.n_Christmas_Sub_Combo = int.Parse(node.Attributes["combo"].Value);

	
					if(GLOBAL_SM.ChristmasSubMission != null)
						GLOBAL_SM.ChristmasSubMission.Clear();		
				
					// ChristmasSubMission holds exactly two entries, star first and combo second.
					GLOBAL_SM.ChristmasSubMission = new List<int>();
					GLOBAL_SM.ChristmasSubMission.Add(GLOBAL_SM.n_Christmas_Sub_Star);
					GLOBAL_SM.ChristmasSubMission.Add(GLOBAL_SM.n_Christmas_Sub_Combo);

					
					// This flag enables the Christmas reward parsing in getHalloweenXML. It is set
					// before reward_type is read, so a missing reward field still leaves it on.
					GLOBAL_SM.bChristmas_InGame_Reward = true;
					GLOBAL_SM.str_Christmas_Reward_type = node.Attributes["reward_type"].Value;
					GLOBAL_SM.n_Christmas_Reward_amount = int.Parse(node.Attributes["reward_amount"].Value);
					GLOBAL_SM.n_Christmas_Reward_index = int.Parse(node.Attributes["reward_index"].Value);
				}
			}
			catch(Exception e){}
		}
		
		
		if(CONST_VALUE.STPATRICK_EVENT_MODE){
			XmlNodeList xmlSTD = xmlDoc.GetElementsByTagName("EVENT_STD");
			
			try{
				foreach(XmlNode node in xmlSTD){
					try{
						// Same EVENT_STD fields as getHalloweenXML, minus the reward popup. A
						// missing field ends this element's updates without stopping the loop.
						GLOBAL_SM.Patrick_Event_Time = int.Parse(node.Attributes["eventTime"].Value);
						GLOBAL_SM.patrick_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Patrick_Event_Time);
						if(GLOBAL_SM.Patrick_Event_Time > 0){
							GLOBAL_SM.Patrick_Event = true;
						}
						
						GLOBAL_SM.Patrick_Card_Count_3 = int.Parse(node.Attributes["now_card_count_3"].Value);
						GLOBAL_SM.Patrick_Card_Count_4 = int.Parse(node.Attributes["now_card_count_4"].Value);
						
						GLOBAL_SM.bPatrick_Skin_Card = (node.Attributes["isSkin"].Value == "1") ? true : false;
						GLOBAL_SM.Patrick_InGame_Card = int.Parse(node.Attributes["eventCard"].Value);
					}catch(Exception e){}
				}				
			}catch(Exception e){}
		}    
		
		return sessionKey;
	}
	
	/// <summary>
	/// The popup sequence is cleared only when ca_command is present. A missing attribute throws
	/// before Clear, so the sequence is kept.
	/// </summary>
	public static void getCommandXML(string fileName){
		c_util.N_LOG("fileName=" + fileName);
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);
		XmlNodeList gameStart = xmlDoc.GetElementsByTagName("SOLITAIRE");
		
		foreach(XmlNode sData in gameStart){
			try{
    			GLOBAL_SM.str_ca_Command = sData.Attributes["ca_command"].Value;
				GLOBAL_SM.popupSequence.Clear();
			}
			catch(Exception e){}	
		}
	}
	
    /// <summary>
    /// Returns [jewel, coin, life] from the last SOLITAIRE element, then rotates the signed key if
    /// one came back. All three values are required.
    /// </summary>
    public static int[] getExchangeXML(string fileName) {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(fileName);
        XmlNodeList getCoin = xmlDoc.GetElementsByTagName("SOLITAIRE");

		int[] returnInt = new int[3];
		
		string jewel = null;
		string coin = null;
		string life = null;
		string signedkey = null;
		
		foreach(XmlNode sData in getCoin){
			jewel = sData.Attributes["jewel"].Value;
			coin = sData.Attributes["coin"].Value;
			life = sData.Attributes["life"].Value;
			
			if(GLOBAL_SM.NETWORK_KEY_OR != null){
				try{
					signedkey = sData.Attributes["signed_key"].Value;
				}
				catch(Exception e){}
			}
		}
		
		returnInt[0] = int.Parse(jewel);
		returnInt[1] = int.Parse(coin);
		returnInt[2] = int.Parse(life);
		
		if(GLOBAL_SM.NETWORK_KEY_OR != null && signedkey != null)
		{
			try{
				GLOBAL_SM.NETWORK_KEY_OR = signedkey;
				GLOBAL_SM.NETWORK_KEY = WWW.UnEscapeURL(signedkey);
			}
			catch(Exception e){}
		}
		return returnInt;
	}
	
    /// <summary>
    /// Only index 0 is filled with jewel. Elements 1 and 2 keep their default of 0.
    /// </summary>
    public static int[] getExchangeXML2(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(fileName);
        XmlNodeList getCoin = xmlDoc.GetElementsByTagName("SOLITAIRE");

		int[] returnInt = new int[3];
		
		string jewel = null;
		
		foreach(XmlNode sData in getCoin){
			jewel = sData.Attributes["jewel"].Value;

		}
		
		returnInt[0] = int.Parse(jewel);

		return returnInt;
	}
	
    /// <summary>
    /// Returns [jewel, coin] and refreshes the daily card rewards. The reward counters are added to
    /// rather than replaced, so they build up across calls.
    /// </summary>
    public static int[] getDailySpinXML(string fileName) {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(fileName);
        XmlNodeList getCoin = xmlDoc.GetElementsByTagName("SOLITAIRE");

		int[] returnInt = new int[2];
		
		string jewel = null;
		string coin = null;
		string signedkey = null;
		
		if(GLOBAL_SM.DailyCard_Coin_Reward != null)
        	GLOBAL_SM.DailyCard_Coin_Reward.Clear();
		// The list is created once before the loop. If there were two SOLITAIRE elements, it would
		// end up with eight card entries, four from each.
		GLOBAL_SM.DailyCard_Coin_Reward = new List<string>();
		
		foreach(XmlNode sData in getCoin){
			jewel = sData.Attributes["jewel"].Value;
			coin = sData.Attributes["coin"].Value;
			
			if(GLOBAL_SM.NETWORK_KEY_OR != null){
				try{
					signedkey = sData.Attributes["signed_key"].Value;
				}
				catch(Exception e){}
			}
			GLOBAL_SM.DailyCard_Coin_Reward.Add(sData.Attributes["card_1"].Value);
			GLOBAL_SM.DailyCard_Coin_Reward.Add(sData.Attributes["card_2"].Value);
			GLOBAL_SM.DailyCard_Coin_Reward.Add(sData.Attributes["card_3"].Value);
			GLOBAL_SM.DailyCard_Coin_Reward.Add(sData.Attributes["card_4"].Value);
			GLOBAL_SM.nDailyTargetCard = int.Parse(sData.Attributes["target_card"].Value);
			// Example: with n_Daily_Bonus_Coin at 100, a daily_reward of 50 raises it to 150.
			GLOBAL_SM.n_Daily_Coin_Card += int.Parse(sData.Attributes["card_reward"].Value);
			GLOBAL_SM.n_Daily_Bonus_Coin += int.Parse(sData.Attributes["daily_reward"].Value);
			GLOBAL_SM.n_Total_Daily_Coin += int.Parse(sData.Attributes["total_reward"].Value);
		}
		
		returnInt[0] = int.Parse(jewel);
		returnInt[1] = int.Parse(coin);
		
		if(GLOBAL_SM.NETWORK_KEY_OR != null && signedkey != null)
		{
			try{
				GLOBAL_SM.NETWORK_KEY_OR = signedkey;
				GLOBAL_SM.NETWORK_KEY = WWW.UnEscapeURL(signedkey);
			}
			catch(Exception e){}
		}
		return returnInt;
	}
	
	/// <summary>
	/// Returns false when result equals "success" and true otherwise, including when no SOLITAIRE
	/// element exists and isResult stays empty. Any required attribute missing throws to the
	/// caller.
	/// </summary>
	public static bool getGameStartXML(string fileName){
		
		InGameInfoObj = new Dictionary<string, string>();

		c_util.N_LOG("getGameStartXML = " + fileName);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);
		XmlNodeList gStart = xmlDoc.GetElementsByTagName("SOLITAIRE");
		string isResult = String.Empty;
		
		string coin = null;

        foreach (XmlNode sData in gStart)
        {
			
			for(int i = 0; i < sData.Attributes.Count; i++){
				// The whole attribute set is kept in InGameInfoObj before the named fields are
				// copied. A second SOLITAIRE element with the same names would make Add throw.
				InGameInfoObj.Add(sData.Attributes.Item(i).Name, sData.Attributes.Item(i).InnerText);
			}
			
			GLOBAL_SM.strMapData = sData.Attributes["map_data"].Value;
			GLOBAL_SM.n_carddeck_count = int.Parse(sData.Attributes["carddeck_count"].Value);
			
			GLOBAL_SM.n_combo_frequency_max = int.Parse(sData.Attributes["combo_frequency_max"].Value);
			GLOBAL_SM.n_combo_frequency_min = int.Parse(sData.Attributes["combo_frequency_min"].Value);
			
			GLOBAL_SM.n_combo_max = int.Parse(sData.Attributes["combo_max"].Value);
			GLOBAL_SM.n_combo_min = int.Parse(sData.Attributes["combo_min"].Value);
			
			GLOBAL_SM.n_missionTime = int.Parse(sData.Attributes["mission_time"].Value);
			GLOBAL_SM.n_missionCombo = int.Parse(sData.Attributes["mission_combo"].Value);
			GLOBAL_SM.n_missionCardCount = int.Parse(sData.Attributes["mission_card_count"].Value);
			
			// m_star is replaced, not cleared, and holds the three star thresholds in order 1, 2,
			// 3.
			GLOBAL_SM.m_star = new List<int>();
			
			GLOBAL_SM.m_star.Add(int.Parse(sData.Attributes["star_point_1"].Value));
			GLOBAL_SM.m_star.Add(int.Parse(sData.Attributes["star_point_2"].Value));
			GLOBAL_SM.m_star.Add(int.Parse(sData.Attributes["star_point_3"].Value));
			
			isResult = sData.Attributes["result"].Value;
			coin = sData.Attributes["coin"].Value;

            GLOBAL_SM.coinCnt = int.Parse(coin);
        }
		

        if (isResult.Equals("success"))
        {
			return false;
		}
		return true;
	}
	
    /// <summary>
    /// Returns true only when result equals "hack". The coin count is updated first either way.
    /// Without a SOLITAIRE element, int.Parse(null) throws.
    /// </summary>
    public static bool openGateXML(string fileName) {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(fileName);
        XmlNodeList opnG = xmlDoc.GetElementsByTagName("SOLITAIRE");
		
		bool isHacking = false;
		
		
		string result = null;
		string coin = null;
		

		foreach(XmlNode sData in opnG){
			result = sData.Attributes["result"].Value;
			coin = sData.Attributes["coin"].Value;
		}
		
		GLOBAL_SM.coinCnt = int.Parse(coin);
		
		
		if(result.Equals("hack"))
			isHacking = true;
		


		return isHacking;
	}
	
    /// <summary>
    /// Reads children at positions 4, 5 and 6 of ITEMINFO, not by iid. It returns [friend card,
    /// hammer, wand] and needs at least seven children, or the null child makes it throw.
    /// </summary>
    public static int[] getInGameItemXML(string fileName) {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(fileName);
        XmlNodeList itemCount = xmlDoc.GetElementsByTagName("ITEMINFO");

        int[] itemCnt = new int[3];
		
		string friendcard_count = null;
		string hammer_count = null;
		string wand_count = null;
		
		foreach(XmlNode sData in itemCount){
			friendcard_count = sData.ChildNodes[4].Attributes["leftCount"].Value;
			hammer_count = sData.ChildNodes[5].Attributes["leftCount"].Value;
			wand_count = sData.ChildNodes[6].Attributes["leftCount"].Value;
		}
		
		itemCnt[0] = int.Parse(friendcard_count);
		itemCnt[1] = int.Parse(hammer_count);
		itemCnt[2] = int.Parse(wand_count);
		
		return itemCnt;
	}
	
    /// <summary>
    /// Rebuilds the treasure-box tables from a reply and recounts keys for the current zone. It
    /// always returns true and clears bNetFreeKey.
    /// </summary>
    public static bool freeKeyXML(string fileName) {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(fileName);
		XmlNodeList tboxNode = xmlDoc.GetElementsByTagName("TBOXINFO");
		
		try{
			XmlNodeList node = tboxNode[0].ChildNodes;
			
			// The old tables are cleared and then replaced. If any of them is null, Clear throws,
			// and the outer catch skips the whole rebuild.
			tBoxObj.Clear();
			keySenderObj.Clear();
			tBoxObj2.Clear();
			
			tBoxObj = new Dictionary<int, Dictionary<string, string>>();
			keySenderObj = new Dictionary<int, Dictionary<int,Dictionary<string, string>>>();
			tBoxObj2 = new Dictionary<int, Dictionary<int,Dictionary<string, string>>>();
			
			// The counter restarts at 0 and is rebuilt from the KEYSENDER entries below.
			GLOBAL_SM.currentKeyCnt = 0;
			

			
			for(int i=0; i < node.Count;i++){
				tBoxObj[i] = new Dictionary<string, string>();
				tBoxObj2[i] = new Dictionary <int,Dictionary<string, string>>();
				keySenderObj[i] = new Dictionary <int,Dictionary<string, string>>();

				for(int j = 0; j < node[i].Attributes.Count; j++){
					tBoxObj[i].Add(node[i].Attributes.Item(j).Name, node[i].Attributes.Item(j).InnerText);
				}
				
				XmlNode childNode = node[i].FirstChild;
                XmlNode childNode2 = node[i].LastChild;

				try {
					for(int k = 0; k < childNode.ChildNodes.Count; k++){
						tBoxObj2[i][k] = new Dictionary<string, string>();
						
						for(int l = 0; l < childNode.ChildNodes[k].Attributes.Count;l++){
							tBoxObj2[i][k].Add(childNode.ChildNodes[k].Attributes.Item(l).Name, childNode.ChildNodes[k].Attributes.Item(l).InnerText);
						}
					}

					if(childNode2.Name == "KEYSENDER"){
						for(int j = 0; j < childNode2.ChildNodes.Count; j++){
							keySenderObj[i][j] = new Dictionary<string, string>();
							
							for(int k = 0; k < childNode2.ChildNodes[j].Attributes.Count;k++){
								keySenderObj[i][j].Add(childNode2.ChildNodes[j].Attributes[k].Name, childNode2.ChildNodes[j].Attributes[k].Value);
							}
							// The key count grows once per sender, and only in the zone equal to
							// max_levelzone.
							if(i == GLOBAL_SM.max_levelzone){
								GLOBAL_SM.currentKeyCnt++;
							}
						}
					}


				}
				catch(Exception e){}	
			}
		}catch(Exception e){}
		
		
		try{
			// The zone index is max_level / 10 − 1 with integer division. For example, max_level
			// 25 reads zone 1. A level under 10 gives index −1, which throws into the catch and
			// leaves both waiting times unchanged.
			GLOBAL_SM.m_key_waiting_time = int.Parse(tBoxObj[(GLOBAL_SM.max_level/10)-1]["key_waiting_time"]);
			// The free-key timer is read only when the level ends in 1. For example, level 21
			// reads zone 1's free_key_waiting_time and sets free_key_curtime that many seconds
			// from now.
			if(GLOBAL_SM.max_level %10 == 1){
				try{
					GLOBAL_SM.m_free_key_waiting_time = int.Parse(tBoxObj[(GLOBAL_SM.max_level/10)-1]["free_key_waiting_time"]);
					GLOBAL_SM.free_key_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.m_free_key_waiting_time);
				}catch(Exception e){}
			}
		}catch(Exception e){}
		GLOBAL_SM.bNetFreeKey = false;
		return true;
	}

	/// <summary>
	/// Same parsing as loadGameInfo(XmlDocument) but from XML text and wrapped in a try.
	/// gameInfoObj and rankInfoObj must already exist; otherwise Clear throws and both tables stay
	/// as they were.
	/// </summary>
	public static void setGameInfo(string fileName){
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);
		XmlNodeList gameNode = xmlDoc.GetElementsByTagName("GAMEINFO");
		
		try{
			// A reply without GAMEINFO throws here, before anything is cleared, so the previous
			// tables survive.
			XmlNodeList node = gameNode[0].ChildNodes;
			
			gameInfoObj.Clear();
			rankInfoObj.Clear();
			
			gameInfoObj = new Dictionary<int, Dictionary<string, string>>();
			rankInfoObj = new Dictionary<int, Dictionary<int, Dictionary<string, string>>>();
			
			for(int i=0; i < node.Count; i++)
			{	
				gameInfoObj[i] = new Dictionary<string, string>();
				rankInfoObj[i] = new Dictionary<int, Dictionary<string, string>>();
				XmlNode childNode = node[i].FirstChild;

				for(int j = 0; j < node[i].Attributes.Count; j++){
					gameInfoObj[i].Add(node[i].Attributes.Item(j).Name, node[i].Attributes.Item(j).InnerText);
				}

				try {
					for(int k = 0; k < childNode.ChildNodes.Count; k++){
						rankInfoObj[i][k] = new Dictionary<string, string>();
						for(int l = 0; l < childNode.ChildNodes[k].Attributes.Count;l++){
							rankInfoObj[i][k].Add(childNode.ChildNodes[k].Attributes.Item(l).Name, childNode.ChildNodes[k].Attributes.Item(l).InnerText);
						}
					}
				}
				catch(Exception e){}		
			}
		}catch(Exception e){}
	}
	
    /// <summary>
    /// Returns reward_coin from the last SOLITAIRE element. Without one, int.Parse(null) throws.
    /// </summary>
    public static int getThanksCoinCard(string fileName) {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(fileName);
        XmlNodeList getCoin = xmlDoc.GetElementsByTagName("SOLITAIRE");

		string coinCnt = null;

		foreach(XmlNode sData in getCoin){
			coinCnt = sData.Attributes["reward_coin"].Value;
		}
		return int.Parse(coinCnt);
	}

    /// <summary>
    /// Only rotates the signed key. It does nothing until NETWORK_KEY_OR already holds a key and
    /// the reply carries signed_key.
    /// </summary>
    public static void getSignedXML(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(fileName);
        XmlNodeList getSigned = xmlDoc.GetElementsByTagName("SOLITAIRE");

		string signedKey = null;

		foreach(XmlNode sData in getSigned){
			if(GLOBAL_SM.NETWORK_KEY_OR != null){
				try{
					signedKey = sData.Attributes["signed_key"].Value;
				}
				catch(Exception e){}
			}
		}

		if(GLOBAL_SM.NETWORK_KEY_OR != null && signedKey != null)
		{
			try{
				GLOBAL_SM.NETWORK_KEY_OR = signedKey;
				GLOBAL_SM.NETWORK_KEY = WWW.UnEscapeURL(signedKey);
			}
			catch(Exception e){}
		}
	}
	
	public static void getVersionCheckXML(string fileName){
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);
		XmlNodeList versionCheckXML = xmlDoc.GetElementsByTagName("SOLITAIRE");

		foreach(XmlNode sData in versionCheckXML){
			try{
				// version_check and force_update share one try, so a missing version_check also
				// skips force_update. message is optional and has its own try.
				GLOBAL_SM.Version_Update_Check = int.Parse(sData.Attributes["version_check"].Value);
				GLOBAL_SM.Version_Force_Update_Check = int.Parse(sData.Attributes["force_update"].Value);
				try{
					GLOBAL_SM.Version_Update_txt = sData.Attributes["message"].Value;
				}catch(Exception e){}
			}catch(Exception e){}
		}
	}
	
	public static void getLevelUpdateCheckXML(string fileName){
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(fileName);
		XmlNodeList gameOptionNode = xmlDoc.GetElementsByTagName("GAMEOPTION");

		XmlNodeList tboxNode = xmlDoc.GetElementsByTagName("TBOXINFO");
		XmlNodeList gameNode = xmlDoc.GetElementsByTagName("GAMEINFO");
		LevelUpdateGameOptionObj = new Dictionary<int, Dictionary<string, string>>();

		foreach(XmlNode node in gameOptionNode){
			// The document is handed to Solitaire_option.writeXml once for each GAMEOPTION
			// element, before that element's rows are read.
			string path = Application.dataPath + "/Resources/Xmls/option.xml";
			Solitaire_option.writeXml(path, xmlDoc);
			
			for(int i=0; i < node.ChildNodes.Count; i++){
				LevelUpdateGameOptionObj[i] = new Dictionary<string, string>();
				
				for(int j = 0; j < node.ChildNodes[i].Attributes.Count; j++){
					
					LevelUpdateGameOptionObj[i].Add(node.ChildNodes[i].Attributes.Item(j).Name, node.ChildNodes[i].Attributes.Item(j).InnerText);
					
				}
				try{
					// Like the BONUS_TERM lookup, this matches an attribute value. The matching
					// row's value attribute becomes CONST_VALUE.MAX_STAGE.
					if(LevelUpdateGameOptionObj[i].ContainsValue("MOBILE_MAX_LEVEL")){
						CONST_VALUE.MAX_STAGE = Int32.Parse(LevelUpdateGameOptionObj[i]["value"]);
					}
					// These two lines run for every option row, not only the matching one. A parse
					// failure on a row skips them for that row.
					c_data.saveMaxLevel();
					GLOBAL_SM.bNewStageOpen = true;
				}catch(Exception e){}
			}	
		}
		
		LevelUpdateTboxInfoObj = new Dictionary<int, Dictionary<string, string>>();
		foreach(XmlNode node1 in tboxNode){
			
			// If several TBOXINFO or GAMEINFO elements exist, rows from later ones replace those
			// with the same index.
			for(int i=0; i < node1.ChildNodes.Count; i++){
				LevelUpdateTboxInfoObj[i] = new Dictionary<string, string>();
				
				for(int j = 0; j < node1.ChildNodes[i].Attributes.Count; j++){
					
					LevelUpdateTboxInfoObj[i].Add(node1.ChildNodes[i].Attributes.Item(j).Name, node1.ChildNodes[i].Attributes.Item(j).InnerText);
					
				}						
			}	
		}
		
		LevelUpdateMapDataObj = new Dictionary<int, Dictionary<string, string>>();
		foreach(XmlNode node2 in gameNode){
			
			for(int i=0; i < node2.ChildNodes.Count; i++){
				LevelUpdateMapDataObj[i] = new Dictionary<string, string>();
				
				for(int j = 0; j < node2.ChildNodes[i].Attributes.Count; j++){
					
					LevelUpdateMapDataObj[i].Add(node2.ChildNodes[i].Attributes.Item(j).Name, node2.ChildNodes[i].Attributes.Item(j).InnerText);
					
				}						
			}	
		}
	}
}
