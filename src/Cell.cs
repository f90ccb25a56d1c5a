/*
 * Drives one board square on screen: its colour for Empty, Black or White, a ban mark that is
 * either reserved (blinking through its Animator) or fixed, and an overlay used while the CPU is
 * thinking. The ban mark and the overlay are created from prefabs on first need and afterwards
 * only shown or hidden. The cellInfo flags isBan and isReserveBan are kept in step with what the
 * mark shows. SetState sets the colour at once or through a fade coroutine, and Init resets the
 * ban mark when a cell is reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Cell : MonoBehaviour
{
	public enum State
	{
		Empty = 0,
		Black = 1,
		White = 2,
	}
	/// <summary>
	/// Cells per side, giving a 16 by 16 board. Coordinates, BoardInfo indexing and the edge checks
	/// in SurroundLogic all depend on it.
	/// </summary>
	public const int CellColumnNumber = 16;

	public DragAndDropCell ddCell;
	public CellInfo cellInfo = new CellInfo();

	// 以下CPU向け
	public enum HighlightState
	{
		NoHighlight = 0,
		ForbiddenHighlight = 1,
		NormalHighlight = 2,
	}
	/// <summary>
	/// Records which overlay is showing, so that HighLight and ForbiddenLight each hide only the
	/// overlay they turned on.
	/// </summary>
	private HighlightState highlightState = HighlightState.NoHighlight;

	[SerializeField]
	private RawImage highlightPrefab;

	private RawImage highlightImage;
	[SerializeField]
	private Texture2D grayShadowTexture;
	[SerializeField]
	private Texture2D greenShadowTexture;
	[SerializeField]
	private Texture2D pinkShadowTexture;
	[SerializeField]
	private Texture2D whiteTexture;

	[SerializeField]
	private GameObject banPrefab;
	private GameObject ban;
	/// <summary>
	/// Handle of the running fade, kept so that SetState can stop it before changing the colour
	/// again.
	/// </summary>
	private UnityEngine.Coroutine gradationCoroutine;

	/// <summary>
	/// Resets only when a ban mark is currently shown. With the mark hidden or never created, isBan
	/// and isReserveBan are left as they are.
	/// </summary>
	public void Init()
	{
		// 空枠を再利用するときの初期化

		if (ban != null && ban.activeSelf)
		{
			// 非表示のバンはアニメ更新を停止する
			var animator = ban.GetComponent<Animator>();
			animator.enabled = false;

			// バン破棄
			ban.gameObject.SetActive(false);
			// Shaking moves the mark, so it is put back at the cell centre.
			ban.transform.localPosition = Vector3.zero;

			// 設定初期化
			cellInfo.isBan = false;
			cellInfo.isReserveBan = false;
		}
	}

	/// <summary>
	/// Does nothing unless isBan is set. Every path that sets isBan true creates the mark first, so
	/// ban is not null below.
	/// </summary>
	public void BanAnimation()
	{
		if (!cellInfo.isBan)
		{
			return;
		}

		// バンのアニメーション
		iTween.ShakePosition(ban.gameObject, iTween.Hash(
				"y", 2
				, "x", 10
				, "time", 0.5f
				, "oncomplete", "OnCompleteShakePosition"
				, "oncompletetarget", gameObject
				));

	}

	/// <summary>
	/// iTween calls this by name through oncomplete. It clears any offset the shake left behind.
	/// </summary>
	private void OnCompleteShakePosition()
	{
		ban.transform.localPosition = Vector3.zero;
	}

	public void SetReserveBan()
	{
		// バンを予約スタートする。バンマークの点滅開始

		// 予約バンを設定
		CreateBan();
		cellInfo.isReserveBan = true;
		// A reserved ban is not yet in force, so isBan is cleared while the mark blinks.
		cellInfo.isBan = false;

		// バンの色設定
		var image = ban.GetComponent<RawImage>();
		// The mark is gray on an empty cell and white on a Black or White cell. FinishReserveBan
		// and SetState apply the same rule.
		if (cellInfo.state == Cell.State.Empty)
		{
			image.color = ColorUtility.GrayColor3();
		}
		else
		{
			image.color = Color.white;
		}

		// 表示
		if (!ban.activeSelf)
		{
			ban.gameObject.SetActive(true);
		}

		// アニメーション有効化
		var animator = ban.GetComponent<Animator>();
		// isBan was cleared just above, so the animator is always enabled here.
		if (!cellInfo.isBan)
		{
			animator.enabled = true;
		}
	}

	/// <summary>
	/// Turns a pending reservation into a real ban: the mark stops blinking and stays shown.
	/// Without a reservation the method returns at once.
	/// </summary>
	public void FinishReserveBan()
	{
		// バンを予約終了する。バンマークの点滅終了

		// 状態でない場合は更新処理しない
		if (cellInfo.isReserveBan == false)
		{
			return;
		}

		//　予約バンを設定

		CreateBan();

		Debug.Log("FinishReserveBan : " + cellInfo.x + "," + cellInfo.y);

		cellInfo.isReserveBan = false;
		cellInfo.isBan = true;

		// 非表示バンを表示
		if (!ban.gameObject.activeSelf)
		{
			ban.gameObject.SetActive(true);
		}

		// アニメーション無効化
		var animator = ban.GetComponent<Animator>();
		animator.enabled = false;

		// バンの色設定
		var image = ban.GetComponent<RawImage>();
		if (cellInfo.state == Cell.State.Empty)
		{
			image.color = ColorUtility.GrayColor3();
		}
		else
		{
			image.color = Color.white;
		}
	}

	/// <summary>
	/// Any running fade is stopped first, so an older fade never writes over the new colour.
	/// </summary>
	public void SetState(Cell.State state, bool isBanCell, bool isGradation = false, Action onCompleteSurround = null)
	{
		cellInfo.state = state;
		Image image = GetComponent<Image>();
		if (gradationCoroutine != null)
		{
			StopCoroutine(gradationCoroutine);
		}
		if (isGradation)
		{
			// With a fade, the colour changes over 16 frames after a 0.1 s pause. Otherwise it is
			// set immediately below.
			gradationCoroutine = StartCoroutine(Gradation(image, cellInfo.state, onCompleteSurround));
		}
		else
		{
			if (cellInfo.state == State.Black)
			{
				image.color = ColorUtility.GreenColor();
			}
			else if (cellInfo.state == State.White)
			{
				image.color = ColorUtility.PinkColor();
			}
			else
			{
				// A directly set empty cell is transparent, while the fade targets EmptyCellColor
				// instead.
				image.color = Color.clear;
			}
		}
		// While a ban is reserved, passing isBanCell false leaves both flags and the blinking
		// untouched. Passing true confirms the ban and clears the reservation. Without a
		// reservation, false clears isBan and hides the mark.
		if (isBanCell == false && cellInfo.isReserveBan)
		{
			// 禁止一時解除中

		}
		else
		{

			cellInfo.isBan = isBanCell;

			if (isBanCell)
			{
				CreateBan();
			}

			// アニメーション無効化
			if (ban != null)
			{
				var animator = ban.GetComponent<Animator>();
				// Once the state is settled, any existing mark stops blinking.
				animator.enabled = false;
			}

			// フラグ解除
			if (isBanCell == true)
			{
				cellInfo.isReserveBan = false;
			}

			// Changes visibility only when it differs from the new ban flag.
			if (ban != null && ban.gameObject.activeSelf != isBanCell)
			{
				ban.gameObject.SetActive(isBanCell);
			}
		}

		// バンの色設定
		if (ban != null)
		{
			// Recolours the mark for the new cell state using the same gray and white rule.
			var banImage = ban.GetComponent<RawImage>();
			if (cellInfo.state == Cell.State.Empty)
			{
				banImage.color = ColorUtility.GrayColor3();
			}
			else
			{
				banImage.color = Color.white;
			}
		}
	}

	public void SelectableState(bool selectable)
	{
	}

	/// <summary>
	/// Hides whichever overlay is active and resets the tracking state. Each call below ignores the
	/// overlay it does not own.
	/// </summary>
	public void LightOff()
	{
		HighLight(false, false);
		PlacableLight(false);
		ForbiddenLight(false);
		highlightState = HighlightState.NoHighlight;
	}

	public void ForbiddenLight(bool on)
	{
		// There is nothing to hide if the overlay was never created.
		if (!on && highlightImage == null)
		{
			highlightState = HighlightState.NoHighlight;
			return;
		}
		if (on && highlightImage == null)
		{
			CreateHighlightImage();
		}
		if (on)
		{
			highlightImage.texture = grayShadowTexture;
			var highlightColor = Color.white;
			// An alpha of 150/256 is about 0.59, which makes the shade translucent.
			highlightColor.a = 150f / 256f;
			highlightImage.color = highlightColor;
		}
		// Turning on from any other state shows the overlay and takes it over. Turning off hides
		// it only if this method owns it, so a normal highlight is left shown.
		if (highlightState != HighlightState.ForbiddenHighlight && on)
		{
			highlightImage.gameObject.SetActive(on);
			highlightState = HighlightState.ForbiddenHighlight;
		}
		else if (highlightState == HighlightState.ForbiddenHighlight && !on)
		{
			highlightImage.gameObject.SetActive(on);
			highlightState = HighlightState.NoHighlight;
		}
	}

	private void CreateHighlightImage()
	{
		// CPU思考中画像設置
		highlightImage = Instantiate(highlightPrefab, transform);
		// As the first child it draws beneath the cell's other children, because UI drawing
		// follows sibling order.
		highlightImage.transform.SetAsFirstSibling();
	}

	private void CreateBan()
	{
		if (ban == null)
		{
			// バンインスタンスがない
			ban = Instantiate(banPrefab, transform);
			// As the last child the mark draws above the highlight overlay.
			ban.transform.SetAsLastSibling();
		}
	}

	public void HighLight(bool on, bool isGreen = false)
	{
		if (!on && highlightImage == null)
		{
			return;
		}
		if (on && highlightImage == null)
		{
			CreateHighlightImage();
		}
		if (on)
		{
			// isGreen selects the green texture, and anything else gets pink. The alpha matches
			// ForbiddenLight.
			if (isGreen)
			{
				highlightImage.texture = greenShadowTexture;
			}
			else
			{
				highlightImage.texture = pinkShadowTexture;
			}
			var highlightColor = Color.white;
			highlightColor.a = 150f / 256f;
			highlightImage.color = highlightColor;
		}
		if (highlightState != HighlightState.NormalHighlight && on)
		{
			highlightImage.gameObject.SetActive(on);
			highlightState = HighlightState.NormalHighlight;
		}
		else if (highlightState == HighlightState.NormalHighlight && !on)
		{
			highlightImage.gameObject.SetActive(on);
			highlightState = HighlightState.NoHighlight;
		}
	}

	public void PlacableLight(bool on)
	{
	}

	/// <summary>
	/// Waits 0.1 s, then scales all four colour channels from zero to the target over 16 frames.
	/// The fraction i/15 reaches exactly 1 on the last frame, e.g. i = 5 gives a third of the
	/// colour. The callback runs another 0.1 s later, and only if SetState has not stopped the
	/// coroutine first.
	/// </summary>
	IEnumerator Gradation(Image image, State state, Action onCompleteSurround = null)
	{
		yield return new WaitForSeconds(0.1f);
		Color color = ColorUtility.EmptyCellColor();
		if (state == State.Black)
		{
			color = ColorUtility.GreenColor();
		}
		else if (state == State.White)
		{
			color = ColorUtility.PinkColor();
		}
		// 16frameかけて色を代える
		const int frame = 16;
		for (int i = 0; i <= frame - 1; i++)
		{
			image.color = 1f * i / (frame - 1) * color;
			yield return null;
		}

		if (onCompleteSurround != null)
		{
			yield return new WaitForSeconds(0.1f);
			onCompleteSurround();
		}
	}
}
