using System.Collections;
using UnityEngine;

public partial class splash : MonoBehaviour {

	/// <summary>
	/// Asks the map server for the map version. A newer map is downloaded by CheckFile; otherwise
	/// the map is current and Go_Title may go on. Any failure opens the map error popup.
	/// </summary>
	void CheckMap() {
		mapMainURL = GalsafenUtils.Utils.GetSetting( "mapServerUrl" );
		StartCoroutine( CheckVersion() );
	}

	IEnumerator CheckVersion() {
		if ( Application.internetReachability == NetworkReachability.NotReachable ) {
			OpenMapErrorPopup();
			yield break;
		}

		WWW resultversion = new WWW( string.Format( "{0}version.txt", mapMainURL ) );
		yield return resultversion;

		int versionNum = 0;
		string fileName = null;
		if ( string.IsNullOrEmpty( resultversion.error ) ) {
			VersionInfo = resultversion.text;
			try {
				Hashtable jsonObject = GalsafenUtils.JSON.JsonDecode( VersionInfo ) as Hashtable;
				versionNum = System.Convert.ToInt32( jsonObject["version"].ToString() );
				fileName = jsonObject["name"].ToString();
			} catch ( System.Exception ) {
				fileName = null;
			}
		}

		if ( fileName == null ) {
			OpenMapErrorPopup();
		} else if ( versionNum > LevelManager.inst.MapVersion ) {
			GalsafenDebug.Log( string.Format( "New map version {0}", versionNum ) );
			GetMapDataFromServer( fileName );
		} else {
			_mapInitComplete = true;
		}
	}

	/// <summary>
	/// Downloads the map into persistentDataPath/MapInfo.txt and reloads the levels from it.
	/// </summary>
	IEnumerator CheckFile( string fileName ) {
		WWW resultmap = new WWW( string.Format( "{0}{1}", mapMainURL, fileName ) );
		yield return resultmap;

		FileLink = resultmap.text;
		if ( !string.IsNullOrEmpty( resultmap.error ) || string.IsNullOrEmpty( FileLink ) ) {
			OpenMapErrorPopup();
			yield break;
		}

		string path = Application.persistentDataPath + "/MapInfo.txt";
		System.IO.File.WriteAllText( path, FileLink );
		try {
			LevelManager.inst.LoadLevelInfoFromClient();
			_mapInitComplete = true;
		} catch ( System.Exception ) {
			// A map that does not parse is not kept; the levels loaded before stay.
			System.IO.File.Delete( path );
			OpenMapErrorPopup();
		}
	}
}
