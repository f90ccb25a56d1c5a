/*
 * Holds one skill and a block card list that starts empty, not null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Deck
{
  public Skill skill;
  public List<BlockCardTypeInfo> blocks = new List<BlockCardTypeInfo>();
}
