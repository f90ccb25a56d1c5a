/*
 * Runs the personal record page, which lists game records as cells built from a template. It grows
 * and fades the page from an origin point toward a target point. Refresh rebuilds the cells and is
 * first called on Start. SetAlpha drives both the fade, including every record cell, and the
 * movement, which is derived from the current scale.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MyPagePanel : MonoBehaviour {
	[SerializeField] RecordCell recordCellTemplate;

	[SerializeField] GameObject mainPanel;
	[SerializeField] GameObject mainOrigin;
	[SerializeField] GameObject mainTarget;
	[SerializeField] Image bg;
	[SerializeField] List<Text> allTexts;
	[SerializeField] List<RawImage> allRawImages;
	[SerializeField] List<Image> allImages;

	/// <summary>
	/// Blocks repeated return taps while the page is closing; Show resets it.
	/// </summary>
	bool isOnClosed = false;

	public void ReturnButtonClicked()
	{
		if(isOnClosed)
		{
			return;
		}
		
		isOnClosed = true;
		
		ZenneNixSoundManager.Instance().PlaySoundClick();
		Hide();
	}
	List<RecordCell> recordCellList = new List<RecordCell>();

	float showTime = 0.4f;
	Vector3 initialScale = new Vector3(0.03f, 0.03f);
	float finalScale = 1f;

	void Start()
	{
		Refresh();
	}
	public void Show()
	{
		isOnClosed = false;
		SetAlpha(0);
		mainPanel.transform.position = mainOrigin.transform.position;
		mainPanel.transform.localScale = initialScale;
		iTween.ScaleTo(mainPanel, iTween.Hash("x", finalScale, "y", finalScale, "time", showTime, "easeType", "easeOutExpo"));
		iTween.ValueTo(gameObject,iTween.Hash("from", 0f, "to", 1f, "time" , showTime, "onupdate", "SetAlpha"));
	}

	public void Refresh()
	{
		foreach(var cell in recordCellList)
		{
			DestroyImmediate(cell.gameObject);
		}
		recordCellList.Clear();

		var records = GameRecordManager.Instance().GetRecords();
		
		// Reversed so the cells appear in the opposite order from GetRecords; each cell's index is
		// its position after reversal.
		records.Reverse();
		
		for(int i = 0;i < records.Count;i++)
		{
			var record = records[i];
			var cell = Instantiate(recordCellTemplate, recordCellTemplate.transform.parent);
			cell.index = i;
			cell.SetGameRecord(record, UserInfoManager.Instance().GetUserId());
			cell.gameObject.SetActive(true);
			recordCellList.Add(cell);
		}
	}

	void SetAlpha(float alpha)
	{
		Color bgColor = bg.color;
		bgColor.a = alpha * 100f / 255f;
		bg.color = bgColor;
		
		Vector3 scale = mainPanel.transform.localScale;
		float currentScale = scale.x;
		// With initialScale.x 0.03, a scale of 0.515 gives (0.515-0.03)/0.97 = 0.5, which puts the
		// panel halfway between mainOrigin and mainTarget.
		float progress = (currentScale - initialScale.x) / (finalScale - initialScale.x);
		
		mainPanel.transform.position = Vector3.Lerp(mainOrigin.transform.position, mainTarget.transform.position, progress);

		foreach(Text text in allTexts)
		{
			Color color = text.color;
			color.a = alpha;
			text.color = color;
		}
		
		foreach(RawImage image in allRawImages)
		{
			Color color = image.color;
			color.a = alpha;
			image.color = color;
		}
		
		foreach(Image image in allImages)
		{
			Color color = image.color;
			color.a = alpha;
			image.color = color;
		}

		// Record cells are faded with the page, since they are not in the serialized lists above.
		foreach(var recordCell in recordCellList)
		{
			recordCell.SetAlpha(alpha);
		}
	}
	public void Hide()
	{
		float animationTime = 0.2f;
		// The page is deactivated when the scale tween completes; the fade runs over the same
		// 0.2s.
		iTween.ScaleTo(mainPanel, iTween.Hash("x", initialScale.x, "y", initialScale.y, "time", animationTime, "oncomplete", "OnCompleteHide", "oncompletetarget", gameObject));
		iTween.ValueTo(gameObject,iTween.Hash("from", 1f, "to", 0f, "time" , animationTime, "onupdate", "SetAlpha"));
	}
	
	void OnCompleteHide()
	{
		gameObject.SetActive(false);
	}
}
