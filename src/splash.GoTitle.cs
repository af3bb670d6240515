/*
 * Runs the splash sequence. After a short delay it plays the intro movie, shows the logo, starts
 * the map check and polls until map initialization completes. It then shows a one-time still cut
 * or loads the Title scene. ChangeScene starts every scene load made here, and the error popup's
 * button reloads the splash scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class splash : MonoBehaviour {

	private void GetMapDataFromServer( string fileName ) {
		StartCoroutine( CheckFile( fileName ) );
	}

	void OpenMapErrorPopup() {
		if ( MapErrorPopup != null ) {
			string msg;
			string button;

			// Korean and Japanese get their own text; every other system language falls back to
			// the English strings of the default case.
			switch ( Application.systemLanguage ) {
			case SystemLanguage.Korean:
				msg = "맵 데이터를 받아오는데\n실패하였습니다.";
				button = "확인";
				break;
			case SystemLanguage.Japanese:
				msg = "マップデータを\n受けてくる\n失敗しました";
				button = "確認";
				break;
			default:
				msg = "Failed to\nget map data\nfrom server.";
				button = "Confirm";
				break;
			}

			MapErrorPopup.transform.Find( "Button/TEXT" ).GetComponent<tk2dTextMesh>().SetText( button );
			MapErrorPopup.transform.Find( "TEXT" ).GetComponent<tk2dTextMesh>().SetText ( msg );
			MapErrorPopup.SetActive( true );
		}
	}

	void MapErorPopupOkButtonClicked() {
		GalsafenUtils.Utils.ClearKeepList();
		Application.LoadLevel ( "splash" ); // fail
	}

	private void MovieShow ( ) {
		Handheld.PlayFullScreenMovie("google_play_intro.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
	}

	IEnumerator Go_Title () {
		yield return new WaitForSeconds (0.20f);
		MovieShow ();
		yield return new WaitForEndOfFrame();
		MyLogo.SetActive(true);
		CheckMap();
		yield return new WaitForSeconds(0.20f);
		// Polls every 0.1 s; if the flag never becomes true, the sequence stays here.
		while ( !_mapInitComplete ) {
			yield return new WaitForSeconds(0.1f);
		}
		GalsafenDebug.Log("Go to title");
		yield return new WaitForSeconds (0.30f);
		// STILLCUT is 0 only before the first still cut; it is saved as 1 before the cut is shown,
		// so later launches go straight to Title.
		if (PlayerPrefs.GetInt ("STILLCUT", 0) == 0) {
			PlayerPrefs.SetInt ("STILLCUT", 1);
			PlayerPrefs.Save();
			STILL_CUT.SetActive(true);
		} else {
			ChangeScene ("Title");
		}
	}
	IEnumerator StartLoading ( string Scene ) {
		System.GC.Collect ();
		yield return new WaitForSeconds (1.0f);
		async = Application.LoadLevelAsync ( Scene );
		yield return async;
	}

	public void ChangeScene ( string SceneName ) {
		// The guard lets only the first call load a scene; timeScale is reset because
		// WaitForSeconds in StartLoading would never finish at 0.
		if ( DontTouch == true) return;
		DontTouch = true;
		Time.timeScale = 1;
		MyLogo.SetActive(false);
		StartCoroutine ( "StartLoading" , SceneName);
	}
}
