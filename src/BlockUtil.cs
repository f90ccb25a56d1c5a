/*
 * Splits a shape's element positions into ordered groups, and handles the on-screen pieces of a
 * block. GetBlockElementGroup looks up a fixed table of position groups for many named shape
 * types. For any other type it falls back to a single group that covers every element that
 * BlockType.BlockElements returns for that type and banType. BlockGroup holds the RawImages drawn
 * for a block and a list of ban objects. Its methods recolor or fade all images together, set the
 * drag mode of a DragAndDropItem on the same GameObject, and reset ban rotations either once or on
 * every frame while auto-rotate is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An ordered list of groups of element positions, built by the static factory below.
/// </summary>
public class BlockElementGroup
{
    /// <summary>
    /// Builds a new BlockElementGroup on every call, so a caller can change the returned lists
    /// without affecting later calls. The if-chain is tested in order and returns at the first
    /// match. banType is read only by the fallback at the end, so it has no effect for the listed
    /// types. The fallback numbers positions from 0 to Count-1 of the element list, and the fixed
    /// tables number from 0 in the same way.
    /// </summary>
    public static BlockElementGroup GetBlockElementGroup(BlockType.ShapeType type, int banType)
    {
        BlockElementGroup eGroup = new BlockElementGroup();
        // Takefu3 keeps position 0 alone and puts 1 and 2 together, which gives two groups: {0}
        // and {1,2}.
        if (type == BlockType.ShapeType.Takefu3)
        {
            List<int> firstGroup = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(firstGroup);
            List<int> secondGroup = new List<int>
            {
                1,
                2
            };
            eGroup.indexesList.Add(secondGroup);
            return eGroup;
        }
        // Tobi2, Keima2 and Kosumi2 all produce the same two one-element groups, {0} and {1}.
        if (type == BlockType.ShapeType.Tobi2)
        {
            List<int> firstGroup = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(firstGroup);
            List<int> secondGroup = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(secondGroup);
            return eGroup;
        }
        // Tobi4 keeps position 0 apart and puts the other three in one group: {0} and {1,2,3}.
        if (type == BlockType.ShapeType.Tobi4)
        {
            List<int> firstGroup = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(firstGroup);
            List<int> secondGroup = new List<int>
            {
                1,
                2,
                3
            };
            eGroup.indexesList.Add(secondGroup);
            return eGroup;
        }
        if (type == BlockType.ShapeType.Keima2)
        {
            List<int> firstGroup = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(firstGroup);
            List<int> secondGroup = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(secondGroup);
            return eGroup;
        }
        if (type == BlockType.ShapeType.Kosumi2)
        {
            List<int> firstGroup = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(firstGroup);
            List<int> secondGroup = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(secondGroup);
            return eGroup;
        }
        // Triangle3, Ku3 and Kosumi3 each split three positions into three one-element groups:
        // {0}, {1} and {2}.
        if (type == BlockType.ShapeType.Triangle3)
        {
            List<int> firstGroup = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(firstGroup);
            List<int> secondGroup = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(secondGroup);
            List<int> thirdGroup = new List<int>
            {
                2
            };
            eGroup.indexesList.Add(thirdGroup);
            return eGroup;
        }
        if (type == BlockType.ShapeType.Ku3)
        {
            List<int> firstGroup = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(firstGroup);
            List<int> secondGroup = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(secondGroup);
            List<int> thirdGroup = new List<int>
            {
                2
            };
            eGroup.indexesList.Add(thirdGroup);
            return eGroup;
        }
        if (type == BlockType.ShapeType.Kosumi3)
        {
            List<int> firstGroup = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(firstGroup);
            List<int> secondGroup = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(secondGroup);
            List<int> thirdGroup = new List<int>
            {
                2
            };
            eGroup.indexesList.Add(thirdGroup);
            return eGroup;
        }
        // Hasami4 pairs the positions in order, giving {0,1} and then {2,3}.
        if (type == BlockType.ShapeType.Hasami4)
        {
            List<int> firstGroup = new List<int>
            {
                0,
                1
            };
            eGroup.indexesList.Add(firstGroup);
            List<int> secondGroup = new List<int>
            {
                2,
                3
            };
            eGroup.indexesList.Add(secondGroup);
            return eGroup;
        }
        // From here on, the branches add through the local alias indexesList. It is the same list
        // object as eGroup.indexesList, so the additions end up in the returned group. Kosumi4
        // gives four single groups, {0} through {3}.
        if (type == BlockType.ShapeType.Kosumi4)
        {
            List<List<int>> indexesList  = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            return eGroup;
        }
        // Kosumi5 gives five single groups, {0} through {4}; Keima5 further down does the same.
        if (type == BlockType.ShapeType.Kosumi5)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            indexesList.Add(new List<int>
            {
                4
            });
            return eGroup;
        }
        // Keima4 matches Kosumi4: one group per position, from 0 to 3.
        if (type == BlockType.ShapeType.Keima4)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Keima5)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            indexesList.Add(new List<int>
            {
                4
            });
            return eGroup;
        }
        // Tobix3 and Tobix4 put each position in its own group, giving three and four groups.
        if (type == BlockType.ShapeType.Tobix3)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Tobix4)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            return eGroup;
        }
        // Takefu4 splits four positions into two pairs, {0,1} and {2,3}.
        if (type == BlockType.ShapeType.Takefu4)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0,
                1
            });
            indexesList.Add(new List<int>
            {
                2,
                3
            });
            return eGroup;
        }
        // Takefu5 splits five positions into two and three, {0,1} and {2,3,4}, so the second group
        // is the larger one.
        if (type == BlockType.ShapeType.Takefu5)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0,
                1
            });
            indexesList.Add(new List<int>
            {
                2,
                3,
                4
            });
            return eGroup;
        }
        // Takefu6 splits six positions into two equal halves, {0,1,2} and {3,4,5}.
        if (type == BlockType.ShapeType.Takefu6)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0,
                1,
                2
            });
            indexesList.Add(new List<int>
            {
                3,
                4,
                5
            });
            return eGroup;
        }
        // Mountain4 and Mountain5 give one group per position, four and five groups.
        if (type == BlockType.ShapeType.Mountain4)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Mountain5)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            indexesList.Add(new List<int>
            {
                4
            });
            return eGroup;
        }
        // Keima6 gives six single groups, from 0 to 5; Keima7 below extends this to seven, up to
        // 6.
        if (type == BlockType.ShapeType.Keima6)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            indexesList.Add(new List<int>
            {
                4
            });
            indexesList.Add(new List<int>
            {
                5
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Keima7)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            indexesList.Add(new List<int>
            {
                4
            });
            indexesList.Add(new List<int>
            {
                5
            });
            indexesList.Add(new List<int>
            {
                6
            });
            return eGroup;
        }
        // Tobix5 gives five single groups, {0} through {4}.
        if (type == BlockType.ShapeType.Tobix5)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            indexesList.Add(new List<int>
            {
                4
            });
            return eGroup;
        }
        // Tobix6 gives six one-cell groups, {0} to {5}.
        if (type == BlockType.ShapeType.Tobix6)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1
            });
            indexesList.Add(new List<int>
            {
                2
            });
            indexesList.Add(new List<int>
            {
                3
            });
            indexesList.Add(new List<int>
            {
                4
            });
            indexesList.Add(new List<int>
            {
                5
            });
            return eGroup;
        }
        // Takefux6 splits six positions into three pairs: {0,1}, {2,3} and {4,5}.
        if (type == BlockType.ShapeType.Takefux6)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0,
                1
            });
            indexesList.Add(new List<int>
            {
                2,
                3
            });
            indexesList.Add(new List<int>
            {
                4,
                5
            });
            return eGroup;
        }
        // J7 groups are not in position order: position 4 joins position 1 rather than 2 and 3,
        // which gives {0}, {1,4} and {2,3}. Each position from 0 to 4 appears exactly once.
        if (type == BlockType.ShapeType.J7)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1,
                4
            });
            indexesList.Add(new List<int>
            {
                2,
                3
            });
            return eGroup;
        }
        // J8 to J11 keep {0} and {1,4} and grow only the third group, adding positions 5, 6, 7 and
        // 8 in turn. For example, J10's third group is {2,3,5,6,7}, so it covers all eight
        // positions from 0 to 7.
        if (type == BlockType.ShapeType.J8)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1,
                4
            });
            indexesList.Add(new List<int>
            {
                2,
                3,
                5
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.J9)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1,
                4
            });
            indexesList.Add(new List<int>
            {
                2,
                3,
                5,
                6
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.J10)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1,
                4
            });
            indexesList.Add(new List<int>
            {
                2,
                3,
                5,
                6,
                7
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.J11)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1,
                4
            });
            indexesList.Add(new List<int>
            {
                2,
                3,
                5,
                6,
                7,
                8
            });
            return eGroup;
        }
        // Each ReverseJ branch builds exactly the same groups as the J branch with the same
        // number; for example, ReverseJ7 gives {0}, {1,4} and {2,3}.
        if (type == BlockType.ShapeType.ReverseJ7)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1,
                4
            });
            indexesList.Add(new List<int>
            {
                2,
                3
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.ReverseJ8)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1,
                4
            });
            indexesList.Add(new List<int>
            {
                2,
                3,
                5
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.ReverseJ9)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1,
                4
            });
            indexesList.Add(new List<int>
            {
                2,
                3,
                5,
                6
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.ReverseJ10)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1,
                4
            });
            indexesList.Add(new List<int>
            {
                2,
                3,
                5,
                6,
                7
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.ReverseJ11)
        {
            List<List<int>> indexesList = eGroup.indexesList;
            indexesList.Add(new List<int>
            {
                0
            });
            indexesList.Add(new List<int>
            {
                1,
                4
            });
            indexesList.Add(new List<int>
            {
                2,
                3,
                5,
                6,
                7,
                8
            });
            return eGroup;
        }
        // Fallback for every type not listed above. It asks BlockType.BlockElements for the
        // elements of this type and banType, and uses only how many there are.
        List<Block.BlockElement> elements = BlockType.BlockElements(type, banType);
        List<int> allIndexes = new List<int>();
        // Fills one group with every position in order. With five elements the result is the
        // single group {0,1,2,3,4}.
        for (int i = 0; i < elements.Count; i++)
        {
            allIndexes.Add(i);
        }
        // The group is added even when it is empty, so zero elements give one empty group rather
        // than an empty indexesList.
        eGroup.indexesList.Add(allIndexes);
        return eGroup;
    }

    /// <summary>
    /// Each instance starts with its own empty list. The list is public and mutable, so code
    /// holding the group can change it after it is built.
    /// </summary>
    public List<List<int>> indexesList = new List<List<int>>();
}

/// <summary>
/// Component for a block's visuals. It keeps the RawImages in images and the ban objects in bans,
/// and applies color, alpha, drag mode and rotation changes to all of them together.
/// </summary>
public class BlockGroup : MonoBehaviour
{
    public Block parentBlock;
    /// <summary>
    /// Ban objects whose world rotation is reset to identity by Update and Rotate. Entries that are
    /// null or destroyed compare equal to null under Unity's operator and are skipped.
    /// </summary>
    public List<GameObject> bans = new List<GameObject>();
    /// <summary>
    /// When true, Update resets ban rotations on every frame. StartAutoRotate sets it and
    /// EndAutoRotate clears it.
    /// </summary>
    private bool isOnAutoRotate = false;

    /// <summary>
    /// Runs on each frame that Unity updates this component. Resetting every frame undoes, frame by
    /// frame, any rotation the bans pick up from a rotating parent.
    /// </summary>
    void Update()
    {
        if (this.isOnAutoRotate)
        {
            foreach (GameObject ban in this.bans)
            {
                if (ban != null)
                {
                    // transform.rotation is the world rotation, so this cancels the inherited
                    // rotation, not only the local one.
                    ban.transform.rotation = Quaternion.identity;
                }
            }
        }
    }

    /// <summary>
    /// Takes effect from the next Update; this call does not reset any ban itself.
    /// </summary>
    public void StartAutoRotate()
    {
        this.isOnAutoRotate = true;
    }

    /// <summary>
    /// Stops the per-frame reset. Bans keep the rotation set by the last Update until something
    /// else changes it.
    /// </summary>
    public void EndAutoRotate()
    {
        this.isOnAutoRotate = false;
    }

    /// <summary>
    /// Does the same reset as Update, but once and regardless of isOnAutoRotate.
    /// </summary>
    public void Rotate()
    {
        foreach (GameObject ban in this.bans)
        {
            if (ban != null)
            {
                ban.transform.rotation = Quaternion.identity;
            }
        }
    }

    /// <summary>
    /// Tints every image with the player color for isBlack, but fixes alpha at 0.703125 so the
    /// block shows partly see-through. The alpha from PlayerColor is overwritten.
    /// </summary>
    public void SetAlphaColor(bool isBlack)
    {
        foreach (RawImage image in this.images)
        {
            Color color = ColorUtility.PlayerColor(isBlack);
            // Color is a struct, so the local copy is edited and then assigned as a whole.
            color.a = 0.703125f;
            image.color = color;
        }
    }

    /// <summary>
    /// Uses the full player color, including the alpha that PlayerColor returns, so it also undoes
    /// SetAlphaColor.
    /// </summary>
    public void SetColor(bool isBlack)
    {
        foreach (RawImage image in this.images)
        {
            image.color = ColorUtility.PlayerColor(isBlack);
        }
    }

    /// <summary>
    /// Applies one given color, alpha included, unchanged to every image.
    /// </summary>
    public void SetColor(Color color)
    {
        foreach (RawImage image in this.images)
        {
            image.color = color;
        }
    }

    /// <summary>
    /// Changes only alpha and keeps each image's own RGB, so images can still differ in color while
    /// sharing the same alpha.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        foreach (RawImage image in this.images)
        {
            // image.color returns a copy of the struct, so the change must be written back two
            // lines down. Assigning to image.color.a directly does not compile.
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }

    /// <summary>
    /// Sets every image to the gray from ColorUtility.GrayColor, which replaces both color and
    /// alpha.
    /// </summary>
    public void SetNoColor()
    {
        foreach (RawImage image in this.images)
        {
            image.color = ColorUtility.GrayColor();
        }
    }

    /// <summary>
    /// Looks up the DragAndDropItem on this same GameObject on every call. If there is none, the
    /// call does nothing.
    /// </summary>
    public void SetDragType(DragAndDropItem.DragType dragType)
    {
        DragAndDropItem dragAndDropItem = base.GetComponent<DragAndDropItem>();
        // Unity's bool conversion is false for a missing or destroyed component.
        if (dragAndDropItem)
        {
            dragAndDropItem.dragType = dragType;
        }
    }

    /// <summary>
    /// Returns a new list of each image's GameObject, in the order of images. Changing the list
    /// does not change images, but the GameObjects themselves are shared.
    /// </summary>
    public List<GameObject> GetBlockList()
    {
        List<GameObject> blockList = new List<GameObject>();
        foreach (RawImage image in this.images)
        {
            blockList.Add(image.gameObject);
        }
        return blockList;
    }

    /// <summary>
    /// The images that every color method changes together. They are assigned in the Inspector
    /// through SerializeField while staying private to code.
    /// </summary>
    [SerializeField]
    private List<RawImage> images;
}
