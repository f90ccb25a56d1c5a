/*
 * Flies a UI image from start to goal through a randomly jittered point near relay, spinning and
 * swelling on the way, then hides it and runs the caller's callback. The coroutine resets
 * position, alpha and scale so the animation can replay; the scale-up chains into OnRelayScale,
 * and the end of the move runs OnComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrownItemAnimation : MonoBehaviour {

  [SerializeField] private Transform start;
  [SerializeField] private Transform goal;
  [SerializeField] private Transform relay;
  [SerializeField] private Transform relayDiff;

  private System.Action _onComplete;

  public void StartAnimation(System.Action onComplete ){
    _onComplete = onComplete; 
    StartCoroutine(AnimationImpl ());
  }

  private IEnumerator AnimationImpl () {
    transform.position = start.transform.position;

    var color = this.GetComponent<Image>().color;
    color.a = 1f;
    this.GetComponent<Image>().color = color;

    transform.localScale = Vector3.one;
    iTween.RotateBy(gameObject, iTween.Hash("z", 1f, "time", 2f,"space" ,"world", "easetype", iTween.EaseType.easeInOutQuad));
    iTween.ScaleBy(gameObject, iTween.Hash("x", 3f, "y", 3f, "time", 1.5f,"easetype",iTween.EaseType.easeInQuad, "oncomplete", "OnRelayScale"));
    // The path is built after a 1/12 s delay, so the move begins after the spin and growth have
    // started.
    yield return new WaitForSeconds(1f/12);
    Vector3 relayDiffPos = relayDiff.transform.position;
    float diff = (relayDiffPos.x - relay.transform.position.x);
    Vector3[] path = new Vector3[2]{
      relay.position + (Random.value -0.5f ) * 300 * diff * Vector3.right+ (Random.value -0.5f ) * 300 * diff * Vector3.up,
      goal.position
    };
    iTween.MoveTo(gameObject,iTween.Hash("path",path,"time",2,"easetype",iTween.EaseType.easeInOutQuad,"oncomplete","OnComplete"));
  }
  
  private void OnRelayScale () {
    // This shrink undoes the earlier 3x growth, so the scale is back to 1 after 2 s in total.
    iTween.ScaleBy(gameObject, iTween.Hash("x", 1f/3, "y", 1f/3, "time", 0.5f,"easetype",iTween.EaseType.easeInQuad));
  }

  private void OnComplete () {
    var color = this.GetComponent<Image>().color;
    color.a = 0f;
    // Alpha 0 hides the image until the next StartAnimation sets it back to 1.
    this.GetComponent<Image>().color = color;
    if( _onComplete != null ) _onComplete();
  }
}
