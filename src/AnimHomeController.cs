/*
 * Flies a burst of pooled coin sprites from a point on screen to a target transform, and updates
 * the shown chip total as each coin lands. Awake publishes the instance through the static api
 * field and builds the coin pool. playGold then takes coins from the pool and chains two DOTween
 * moves for each one. Every landing adds to a shared counter, and the last landing commits the
 * total and calls resetGold. resetGold returns all coins to the pool and clears the shared state.
 * Calls that overlap are merged: a new call starts from curGold, and its coins join goldList.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AnimHomeController : MonoBehaviour
{
	public static AnimHomeController api;
	[SerializeField]
	private GameObject cointPrefab;

	private ObjectPool goldPool;

	/// <summary>
	/// Coins in flight across every overlapping playGold call; completion is checked against this
	/// list's count.
	/// </summary>
	private List<RectTransform> goldList;
	private int numGoldComplete;
	private bool isAnimatingGold;
	/// <summary>
	/// Chip total expected once all coins have landed.
	/// </summary>
	private long curGold;
	/// <summary>
	/// World-space height of one coin, measured once in iniGold.
	/// </summary>
	private float heightGoldWorld;
	private Transform targetMove;

	void Awake ()
	{
		api = this;
		init();
	}

	public void init ()
	{
		iniGold ();
	}

	//Init and animation showing Gold
	private void iniGold ()
	{
		// Container that stretches over this object, so pooled coins share its coordinate space.
		var layerContainerGold = new GameObject("Gold").AddComponent<RectTransform>();
		layerContainerGold.SetParent(this.transform);
		layerContainerGold.localPosition = Vector3.zero;
		layerContainerGold.localScale = Vector3.one;
		layerContainerGold.anchorMin = Vector3.zero;
		layerContainerGold.anchorMax = Vector3.one;
		layerContainerGold.offsetMin = Vector3.zero;
		layerContainerGold.offsetMax = Vector3.zero;
		goldPool = new ObjectPool (15, layerContainerGold, cointPrefab);
		// Borrows one coin to read its world corners (corner 1 is top-left, corner 0 is
		// bottom-left), then returns it to the pool.
		var gdTran = goldPool.GetPool().GetComponent<RectTransform>();
		var allGoldCorner = new Vector3[4];
		gdTran.GetWorldCorners (allGoldCorner);
		heightGoldWorld = allGoldCorner [1].y - allGoldCorner [0].y;
		goldPool.AddPool (gdTran.gameObject);
		goldList = new List<RectTransform> ();
	}

	public void playGold (int addedGold, int numPrefab, Vector3 originPos, Transform targetMove, Action cb = null, bool isAddChip = true)
	{
		if (addedGold == 0)
			return;
		
		// When a previous burst is still running, counting continues from its pending total rather
		// than MyInfo.CHIP.
		var firstTimeUpdateGold = isAnimatingGold ? curGold : MyInfo.CHIP;
		curGold = firstTimeUpdateGold + addedGold;
		var numOld = goldList.Count;
		var valuePerGold = addedGold / numPrefab;
		this.targetMove = targetMove;
		isAnimatingGold = true;

		var finalRange = Vector3.one * 3.0f;
		for (int i = 0; i < numPrefab; i++) {
			RectTransform temp = goldPool.GetPool ().GetComponent<RectTransform>();
			temp.localScale = Vector3.zero;
			temp.position = originPos;
			goldList.Add (temp);
		}
		var c =0;
		for (var i = numOld; i<goldList.Count;i++) {
			var tempC =c;
			c++;
			var goldTran = goldList[i];
			var targetPos = originPos;
			// Scatter point lies within ±1.5 world units of the origin on x and y.
			targetPos.x = UnityEngine.Random.Range (targetPos.x - finalRange.x / 2, targetPos.x + finalRange.x / 2);
			targetPos.y = UnityEngine.Random.Range (targetPos.y - finalRange.y / 2, targetPos.y + finalRange.y / 2);
			goldTran.transform.localScale = Vector3.one * 0.3f;
			float delayTime = 0;
			goldTran.DOScale (Vector3.one * 0.7f, 0.65f).SetEase (Ease.OutSine).SetDelay (delayTime);
			var goldCorner = new Vector3[4];
			goldTran.GetWorldCorners (goldCorner);
			goldTran.transform.position = originPos;
			// Coins scatter in 0.2s, then home on the target in 0.5s, staggered by index: coin 0
			// waits 0.05s and coin 10 waits 0.15s.
			goldTran.DOMove (targetPos, 0.2f).SetEase (Ease.OutBack).SetDelay (delayTime).OnComplete (() => {
				var movingTran = targetMove;
				goldTran.DOMove (movingTran.transform.position, 0.5f).SetEase (Ease.OutQuad).SetDelay (tempC*0.01f +0.05f).OnComplete (() => {
					goldTran.gameObject.SetActive (false);
					if(HomeViewV2.api!=null){
						HomeViewV2.api.effectReceiveGold ();
					}else{
						effectReceiveGold(movingTran.gameObject);
					}
					SoundManager.PlaySound ("Sounds/Common/Click");
					if(HomeViewV2.api != null){
					HomeViewV2.api.UpdateChip (Utilities.GetStringMoneyByLong (firstTimeUpdateGold + valuePerGold, false));
					}
					// firstTimeUpdateGold is one local shared by all of this call's closures, so
					// the shown value climbs by valuePerGold on each landing.
					firstTimeUpdateGold += valuePerGold;
					numGoldComplete ++;
					// Fires only once every coin in goldList has landed, including coins from
					// overlapping calls.
					if (numGoldComplete >= goldList.Count) {
						if(HomeViewV2.api != null){
							HomeViewV2.api.UpdateChip (Utilities.GetStringMoneyByLong (curGold, false));
						}
						// When isAddChip is false, the caller is expected to set MyInfo.CHIP
						// itself.
						if(isAddChip){
							MyInfo.CHIP = curGold;
						}
						resetGold ();
						if (cb != null) {
							cb();
						}
					}
				});
			});
		}
	}

	/// <summary>
	/// Pulses the target's scale 1 → 0.8 → 1.1 → 0.9 → 1 over 0.6s; DOKill first keeps repeated
	/// pulses from stacking.
	/// </summary>
	public void effectReceiveGold(GameObject txtChip){
		var time = 0.15f;
		txtChip.transform.DOKill ();
		txtChip.transform.localScale =  Vector3.one;
		txtChip.transform.DOScale (Vector3.one*0.8f, time).SetEase(Ease.Linear).OnComplete (() => {
			txtChip.transform.DOScale (Vector3.one * 1.1f, time).SetEase(Ease.Linear).OnComplete (() => {
				txtChip.transform.DOScale (Vector3.one * 0.9f, time).SetEase(Ease.Linear).OnComplete (() => {
					txtChip.transform.DOScale (Vector3.one, time).SetEase(Ease.Linear);
				});
			});
		});
	}

	private void resetGold ()
	{
		//move old prefab in list to pool
		if (goldList != null) {
			var count = goldList.Count;	
			for (var i = 0; i<count; i++) {
				var item = goldList[i];
				// Parks the coin far off-screen before pooling; DOKill stops any pending move, so
				// its completion callback does not run.
				item.localPosition = Vector3.one * 5000.0f;
				goldPool.AddPool (item.gameObject);
				item.DOKill();
			}
			//reset all value control
			numGoldComplete = 0;
			goldList = new List<RectTransform> ();
			isAnimatingGold = false;
			// On this path, for example from OnDisable, the display is updated but MyInfo.CHIP is
			// not assigned.
			if (curGold > 0) {
				if(HomeViewV2.api != null){
					HomeViewV2.api.UpdateChip (Utilities.GetStringMoneyByLong (curGold, false));
				}
			}
			curGold = 0;
		}
	}

	/// <summary>
	/// Same pulse as effectReceiveGold, applied to a RectTransform.
	/// </summary>
	public void scaleRect(RectTransform target){
		var time = 0.15f;
		target.DOKill ();
		target.localScale =  Vector3.one;
		target.DOScale (Vector3.one*0.8f, time).SetEase(Ease.Linear).OnComplete (() => {
			target.DOScale (Vector3.one * 1.1f, time).SetEase(Ease.Linear).OnComplete (() => {
				target.DOScale (Vector3.one * 0.9f, time).SetEase(Ease.Linear).OnComplete (() => {
					target.DOScale (Vector3.one, time).SetEase(Ease.Linear);
				});
			});
		});
	}

	/// <summary>
	/// True from the first playGold call until resetGold runs.
	/// </summary>
	public bool checkIsAnimatingAll ()
	{
		return isAnimatingGold;
	}

	void OnDisable ()
	{
		// Recalls coins that are still mid-flight when this object is disabled.
		resetGold ();
	}
}
