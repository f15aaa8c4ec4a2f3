/*
 * Button handlers that open the tutorial more-games panel or the IapPopUp shop layer.
 */
using UnityEngine;
using PrineTix;
using DG.Tweening;
using UnityEngine.UI;


public class SelectController : MonoBehaviour {

	public void onMoreGameClicked() {
		PluginManager.Instance.moreGame.show(PrineTix.MoreGamesBehaviour.MoreGameType.MGT_TUTORIAL);
	}


	public void onShopClicked() {
		//ショップのポップアップ画面
		BasePopUp.Show<IapPopUp>("prefeb/shopLayer", null);
	}
}
