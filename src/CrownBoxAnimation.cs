/*
 * Shakes the attached UI image along a fixed zigzag path around origin while flashing its color
 * from white to pink and back. StartAnimation sets the shake step and resets the color, then the
 * coroutine starts the flash and the move together; the flash runs as a rising tween that chains
 * into a falling one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrownBoxAnimation : MonoBehaviour {

  [SerializeField] private Transform aim;
  [SerializeField] private Transform origin;

  float shakeUnit;

  public void StartAnimation (){
    // Every path offset below is a multiple of this step; a step of 2, for example, puts the
    // second point at origin + (6, 10).
    shakeUnit = aim.position.x - origin.position.x;
    GetComponent<Image>().color = Color.white;
    StartCoroutine(AnimationImpl());
  }

  private IEnumerator AnimationImpl () { 
    // The color reaches full pink in 0.05 s, then EndColorChange eases it back toward white over
    // 0.2 s.
    iTween.ValueTo(gameObject,iTween.Hash("from",0.0f,"to",1.0f,"time",0.05f, "oncomplete", "EndColorChange","onupdate","OnValueUpdate"));
    Vector3[] path = new Vector3[9]{
      origin.position,
      origin.position + 3 * shakeUnit * Vector3.right + 5 * shakeUnit * Vector3.up,
      origin.position - 2 * shakeUnit * Vector3.right - 6 * shakeUnit * Vector3.up,
      origin.position + 7 * shakeUnit * Vector3.right - 8 * shakeUnit * Vector3.up,
      origin.position + 5 * shakeUnit * Vector3.right - 8 * shakeUnit * Vector3.up,
      origin.position,
      origin.position - 5 * shakeUnit * Vector3.right - 7 * shakeUnit * Vector3.up,
      origin.position + 2 * shakeUnit * Vector3.right + 8 * shakeUnit * Vector3.up,
      origin.position
    };
    iTween.MoveTo(gameObject,iTween.Hash("path",path,"time",2.0f/15,"easetype",iTween.EaseType.linear,"oncomplete","OnComplete" ));
    
    yield return null;
  }

  private void EndColorChange(){
    iTween.ValueTo(gameObject,iTween.Hash("from",1.0f,"to",0.0f,"time",0.2f,"onupdate","OnValueUpdate"));
  }

  private void OnValueUpdate(float v){
    Image img = GetComponent<Image>();
    img.color = Color.Lerp(Color.white,ColorUtility.PinkColor(),v);
  }
}
