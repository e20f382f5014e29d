/*
 * Collects game start and end records that arrive as int arrays and serializes them into one JSON
 * string kept in GLOBAL_SM.syc_str. AddSynch wraps each array as a start or end record.
 * MakeJsonToSync combines the common entry and both record lists into the JSON, then empties the
 * start and end lists. Sync_Post sends that string, and a coroutine logs the response. Start must
 * run first because it creates the lists, and Sync_Post needs a non-null syc_str from
 * MakeJsonToSync.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using System;
using System.Text;

using Ionic.Zlib;
using System.Security;

using game.define;
public class c_synch_end
{
	public string result;
	
	public int score;
	
	public int targetcard;
	
	public int ingamecard;
	public int ingameitem1;
	public int ingameitem2;
	public int ingameitem3;
	
	public int carddeck;
	
	public int addcard;
	
	public int addtime;
	public int joker;
	public int hold;
	public int undo;
	public int maxcombo;
	
	public int turncount;
	public int result_reason;

	public int gid;

	/// <summary>
	/// arr needs at least 17 elements. Only 0 at index 0 gives "success"; any other value, such as
	/// 3, gives "fail".
	/// </summary>
	public c_synch_end(int[] arr)
	{
		Debug.Log( "c_synch_end" );

		result = (arr[0] == 0) ? "success" : "fail";
		score = arr[1];
		targetcard = arr[2];
		ingamecard = arr[3];
		carddeck = arr[4];		
		addcard = arr[5];		
		addtime = arr[6];		
		joker = arr[7];		
		hold = arr[8];		
		undo = arr[9];

		ingameitem1 = arr[10];
		ingameitem2 = arr[11];
		ingameitem3 = arr[12];

		maxcombo = arr[13];
		turncount = arr[14];
		result_reason = arr[15];
		gid = arr[16];
	}
}

public class c_synch_start
{
	public int special_ball_1;
	public int special_ball_2;
	public int special_ball_3;
	public int special_ball_4;

	public int gid;

	/// <summary>
	/// arr needs at least 5 elements, with gid at index 4.
	/// </summary>
	public c_synch_start(int[] arr)
	{
		Debug.Log( "c_synch_start" );
		
		special_ball_1 = arr[0];
		special_ball_2 = arr[1];
		special_ball_3 = arr[2];
		special_ball_4 = arr[3];

		gid = arr[4];
	}
}

public class c_synchronize : MonoBehaviour {
	
	List<c_synch_start> synch_start_arr;
	List<c_synch_end> synch_end_arr;
	List<c_synch_common> synch_common;

	int tempI = 0;

	void Start () {
	
		GLOBAL_SM.syc_str = null;

		synch_start_arr = new List<c_synch_start> ();
		synch_end_arr = new List<c_synch_end> ();
		synch_common = new List<c_synch_common> ();

	}

	public void AddSynch( int type, int[] arr )
	{
		c_util.S_LOG ( "AddSynch" );

		// The common entry is added only on the first call. MakeJsonToSync never clears it, so the
		// list keeps that single entry.
		if ( synch_common.Count == 0 )
		{
			synch_common.Add( new c_synch_common( ) );
		}

		// Every type other than NETWORK_START is stored as an end record.
		if( type == GAME_STATE.NETWORK_START )	//start
		{
			synch_start_arr.Add( new c_synch_start( arr ) );
		}else{	//end
			synch_end_arr.Add( new c_synch_end( arr ) );
		}
	}

	public void MakeJsonToSync( )
	{
		c_util.S_LOG ( "MakeJsonToSync" );

		GLOBAL_SM.syc_str = null;

		// If either list is empty, syc_str stays null and both lists are kept for a later attempt.
		if( synch_start_arr.Count == 0 || synch_end_arr.Count == 0 ) {

			return;

		}

		var data = new Dictionary<string, object>
		{
			{"COMMON", synch_common.ToArray()},
			{"GAME_START", synch_start_arr.ToArray()},	{"GAME_END", synch_end_arr.ToArray()}
		};
		GLOBAL_SM.syc_str = JsonFx.Json.JsonWriter.Serialize (data);

		c_util.S_LOG( "GLOBAL_SM.syc_str=" + GLOBAL_SM.syc_str );

		// Clearing after serialization puts each start and end record into only one JSON string.
		// The common entry stays.
		synch_start_arr.Clear();
		synch_end_arr.Clear();

	}
	
	public string MakeJson( Dictionary<string, string> tempDic )
	{
		c_util.S_LOG ( "MakeJson" );

		string tempStr = JsonFx.Json.JsonWriter.Serialize (tempDic);

		c_util.S_LOG( "tempStr=" + tempStr );

		return tempStr;
	}

	IEnumerator startPOST_Http(string url, Dictionary<string, string> post)
	{
		Debug.Log( "url = " + url ); 

		var webHttp = new BestHTTP.HTTPRequest(new Uri(url), BestHTTP.HTTPMethods.Post);

		foreach(KeyValuePair<string,string> post_arg in post ) 
		{ 
			Debug.Log( "post_arg.Key = " + post_arg.Key + " / post_arg.Value = " + post_arg.Value ); 
			webHttp.AddField(post_arg.Key, post_arg.Value); 
		}  

		webHttp.Send( );
		// Polls every 0.1 s until the state reaches Finished or any later value in the enum order.
		while (webHttp.State < BestHTTP.HTTPRequestStates.Finished) 
		{ 
			yield return new WaitForSeconds(0.1f); 
		}
		startWaitForRequest( c_util.Https_State(webHttp), webHttp);
	}

	void startWaitForRequest(int _error, BestHTTP.HTTPRequest https)
	{
		if( _error == 0 )
		{

		}
	}

	WWW Sync_Post( )
	{
		c_util.S_LOG ( "Sync_Post" );

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "text/json");
		
		headers.Add("Content-Length", GLOBAL_SM.syc_str.Length.ToString() );
		
		WWW www = new WWW( URL.SYNCHRONIZATION, Encoding.UTF8.GetBytes(GLOBAL_SM.syc_str), headers );

		// The coroutine runs on its own, and the request is returned at once.
		StartCoroutine(WaitForRequest(www));

		return www;
	}

	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			// On success the response text is logged and the request is disposed. An error is only
			// logged.
			c_util.S_LOG( "Sync Ok!: " + www.text );

			www.Dispose();
		}
		else {
			c_util.S_LOG( "Sync Error: " + www.error );
		}

	}

}
