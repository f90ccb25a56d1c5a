/*
 * Renders each level of one block card type on screen and saves a screenshot of each level. Update
 * starts the SaveImpl coroutine once, guarded by saved. For each level, SaveImpl builds the block,
 * lays out one image per element using the origin, right and bottom markers as grid spacing, and
 * scales the result. It then captures the screen and destroys that layout before moving to the
 * next level.
 */
using System.Collections; // 汎用集合体(非ジェネリック)
using System.Collections.Generic; // 汎用集合体(ジェネリック)
using UnityEngine; // Unity本体
using System; // エラー
using UnityEngine.UI;

public class BlockCheckPanel : MonoBehaviour
{
  [SerializeField] Block block;
  [SerializeField] GameObject prefab;
  [SerializeField] Image origin;
  [SerializeField] Image right;
  [SerializeField] Image bottom;
  bool saved;
  private void Update(){
    if(!saved){
      saved = true;
      StartCoroutine(SaveImpl());
    }
  }
  IEnumerator SaveImpl(){
    for(int i = 20; i < 21; i++){
      int maxLevel = BlockType.MaxLevel((BlockType.CardType)i);
      for(int level=1;level <= maxLevel; level++){
        int exp = BlockCardTypeInfo.LevelExp(level);
        BlockCardTypeInfo info = new BlockCardTypeInfo((BlockType.CardType)i, exp);
        block.SetType(info, true);
        block.NoDragType();
        GameObject root = GameObject.Instantiate(prefab, transform);
        root.SetActive(true);
        foreach(Block.BlockElement e in block.elements){
          Image element = GameObject.Instantiate(origin, root.transform);
          // Spacing comes from the marker images. With origin at x 100 and right at x 140, an
          // element with x 2 lands at x 180, and y works the same way using bottom.
          element.transform.position = origin.transform.position + ((right.transform.position.x - origin.transform.position.x) * e.x * Vector3.right) + ((bottom.transform.position.y - origin.transform.position.y) * e.y * Vector3.up);
          element.gameObject.SetActive(true);
        }
        root.transform.localScale = BlockSizeUtility.ScalingSize(info) * Vector3.one;
        // The short wait lets the new layout render before the capture, and the longer wait after
        // it spaces out successive captures.
        yield return new WaitForSeconds(0.1f);
        SaveImage(i, level);
        yield return new WaitForSeconds(0.4f);
        Destroy(root);
      }
    }
  }
  private void SaveImage(int cardType, int level){
    Application.CaptureScreenshot("Assets/Develops/picture" + cardType + "-" + level + ".png");
  }

}
