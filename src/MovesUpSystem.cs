/*
 * Sets up the extra-moves popup. With no move-up items left it shows only the ad button; otherwise
 * it shows the OK button and the item count.
 */
using UnityEngine;

public class MovesUpSystem : MonoBehaviour {
	
	public GameObject AD_Btn;
	public GameObject OK_Btn;
	public GameObject CountBoard;
	public tk2dTextMesh CountText;

	void OnEnable(){
		if(MonoSingleton<MainSystem>.inst.MoveUpItem == 0) {
			AD_Btn.SetActive(true);
			OK_Btn.SetActive(false);
			CountBoard.SetActive(false);
		} else {
			AD_Btn.SetActive(false);
			OK_Btn.SetActive(true);
			CountBoard.SetActive(true);
			CountText.SetText(MonoSingleton<MainSystem>.inst.MoveUpItem.ToString());
		}
	}
	
	void OKButtonClick() {
		// The OK path passes true and a successful ad passes false to the same continue call; a
		// failed ad does nothing.
		MonoSingleton<GameManager1>.inst.GetContinueButton(true);
	}
	void ADButtonClick() {
		QihooAdMgr.Inst.ShowAd("1");
	}
	void MoveAD_Finish(bool _success) {
		if(_success)
			MonoSingleton<GameManager1>.inst.GetContinueButton(false);
	}
	public void NOButtonClick() {
		MonoSingleton<MainSystem>.inst.ADBALLOON_RETURN();
		MonoSingleton<MainSystem>.inst.MovesUpPopupClose();
		MonoSingleton<GameManager1>.inst.MovesUpPopupCancel();
	}

}
