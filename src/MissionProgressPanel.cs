/*
 * Fills a progress bar and a "current/target" label for a mission. The current value is clamped to
 * the target, so the label never goes past it. Rating missions use a bar that only fills over the
 * last 100 points.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionProgressPanel : MonoBehaviour {
	[SerializeField] Image progressImage;
	[SerializeField] Text progressText;
	
	public void SetProgress(float current, float target)
	{
		if(target < current)
		{
			current = target;
		}
		progressText.text = current.ToString("N0") + "/" + target.ToString("N0");
		progressImage.fillAmount = current / target;
	}

	public void SetProgress(int current, int target)
	{
		if(target < current)
		{
			current = target;
		}
		progressText.text = current.ToString("N0") + "/" + target.ToString("N0");
		progressImage.fillAmount = (float)current / target;
	}

	/// <summary>
	/// With target 1500: a rating of 1450 gives (1450-1400)/100 = 0.5, 1400 or below gives 0, and
	/// any value above 1500 gives 1.
	/// </summary>
	public void SetRateProgress(int current, int target)
	{
		float progress = 0;
		if(target < current)
		{
			progress = 1;
		}
		else if(target - 100 < current)
		{
			progress = (current - (target - 100)) / 100f;
		}
		progressText.text = current.ToString("N0") + "/" + target.ToString("N0");
		progressImage.fillAmount = progress;
	}
}
