/*
 * Slides a mission cell off or onto the screen horizontally with iTween and runs a stored callback
 * when the move ends. Each animation call replaces the stored callback, so only the latest one
 * runs. Both completion handlers call it the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MissionCellAnimation : MonoBehaviour {
	
	[SerializeField] Image bg;
	[SerializeField] List<Text> allTexts;
	[SerializeField] List<RawImage> allRawImages;
	[SerializeField] List<Image> allImages;
	[SerializeField] GameObject mainPanel;
	
	System.Action onComplete;
	
	public void GoodMorningAnimation(System.Action complete)
	{
		onComplete = complete;
		Show();
	}
	
	public void GoodByeAnimation(System.Action complete)
	{
		onComplete = complete;
		Hide();
	}
	
	
	/// <summary>
	/// Not called anywhere in this class.
	/// </summary>
	void SetAlpha(float alpha)
	{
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
	}
	
	void Show()
	{
		float animationTime = 0.5f;
		
		Vector3 pos = transform.position;
		float originalX = pos.x;
		// The object is moved 1.2 screen widths to the right and then tweened back to its starting
		// x, so the cell slides in from off-screen.
		pos.x += Screen.width * 1.2f;
		transform.position = pos;
		
		iTween.MoveTo(mainPanel.gameObject, iTween.Hash(
			"x", originalX, 
			"time", animationTime,
			"oncomplete", "OnCompleteHide",
			"oncompletetarget", gameObject,
			"easeType", "easeOutQuad",
			"space", "world"
		));
	}
	
	void Hide()
	{
		float animationTime = 0.5f;

		Vector3 pos = transform.position;
		// The target is 1.2 screen widths left of the current x, so the cell fully clears the
		// screen before the callback runs.
		float offScreenX = pos.x - Screen.width * 1.2f;
		
		iTween.MoveTo(mainPanel.gameObject, iTween.Hash(
			"x", offScreenX, 
			"time", animationTime,
			"oncomplete", "OnCompleteShow",
			"oncompletetarget", gameObject,
			"easeType", "easeInQuad",
			"space", "world"
			));
	}
	
	void OnCompleteShow()
	{
		if(onComplete != null)
		{
			onComplete();
		}
	}
	
	void OnCompleteHide()
	{
		if(onComplete != null)
		{
			onComplete();
		}
	}
}
