using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Maps a piece shape to groups of its cell indexes. Each inner list is one group, and the outer
/// list keeps the groups in the order they were added.
/// </summary>
public class BlockElementGroup
{
    /// <summary>
    /// Shapes with an explicit split return early. Any other shape falls through to a single group
    /// that holds every cell index, so the result always has at least one group unless the element
    /// list is empty.
    /// </summary>
    public static BlockElementGroup GetBlockElementGroup(BlockType.ShapeType type, int banType)
    {
        BlockElementGroup eGroup = new BlockElementGroup();
        // Takefu3 splits as cell 0 alone, then cells 1 and 2 together.
        if (type == BlockType.ShapeType.Takefu3)
        {
            List<int> indexes = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(indexes);
            List<int> indexes2 = new List<int>
            {
                1,
                2
            };
            eGroup.indexesList.Add(indexes2);
            return eGroup;
        }
        // Tobi2, Keima2 and Kosumi2 each give two one-cell groups, {0} and {1}.
        if (type == BlockType.ShapeType.Tobi2)
        {
            List<int> indexes3 = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(indexes3);
            List<int> indexes4 = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(indexes4);
            return eGroup;
        }
        // Tobi4 splits as {0} and {1, 2, 3}, so a four-cell piece gives only two groups.
        if (type == BlockType.ShapeType.Tobi4)
        {
            List<int> indexes5 = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(indexes5);
            List<int> indexes6 = new List<int>
            {
                1,
                2,
                3
            };
            eGroup.indexesList.Add(indexes6);
            return eGroup;
        }
        if (type == BlockType.ShapeType.Keima2)
        {
            List<int> indexes7 = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(indexes7);
            List<int> indexes8 = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(indexes8);
            return eGroup;
        }
        if (type == BlockType.ShapeType.Kosumi2)
        {
            List<int> indexes9 = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(indexes9);
            List<int> indexes10 = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(indexes10);
            return eGroup;
        }
        // Triangle3, Ku3 and Kosumi3 put each of their three cells in its own group.
        if (type == BlockType.ShapeType.Triangle3)
        {
            List<int> indexes11 = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(indexes11);
            List<int> indexes12 = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(indexes12);
            List<int> indexes13 = new List<int>
            {
                2
            };
            eGroup.indexesList.Add(indexes13);
            return eGroup;
        }
        if (type == BlockType.ShapeType.Ku3)
        {
            List<int> indexes14 = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(indexes14);
            List<int> indexes15 = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(indexes15);
            List<int> indexes16 = new List<int>
            {
                2
            };
            eGroup.indexesList.Add(indexes16);
            return eGroup;
        }
        if (type == BlockType.ShapeType.Kosumi3)
        {
            List<int> indexes17 = new List<int>
            {
                0
            };
            eGroup.indexesList.Add(indexes17);
            List<int> indexes18 = new List<int>
            {
                1
            };
            eGroup.indexesList.Add(indexes18);
            List<int> indexes19 = new List<int>
            {
                2
            };
            eGroup.indexesList.Add(indexes19);
            return eGroup;
        }
        // Hasami4 pairs its cells as {0, 1} and {2, 3}. Takefu4 uses the same split further down.
        if (type == BlockType.ShapeType.Hasami4)
        {
            List<int> indexes20 = new List<int>
            {
                0,
                1
            };
            eGroup.indexesList.Add(indexes20);
            List<int> indexes21 = new List<int>
            {
                2,
                3
            };
            eGroup.indexesList.Add(indexes21);
            return eGroup;
        }
        // In this branch and the ones after it, indexesList is an alias of eGroup.indexesList, so
        // the Add calls fill the returned object.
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
        if (type == BlockType.ShapeType.Kosumi5)
        {
            List<List<int>> indexesList2 = eGroup.indexesList;
            indexesList2.Add(new List<int>
            {
                0
            });
            indexesList2.Add(new List<int>
            {
                1
            });
            indexesList2.Add(new List<int>
            {
                2
            });
            indexesList2.Add(new List<int>
            {
                3
            });
            indexesList2.Add(new List<int>
            {
                4
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Keima4)
        {
            List<List<int>> indexesList3 = eGroup.indexesList;
            indexesList3.Add(new List<int>
            {
                0
            });
            indexesList3.Add(new List<int>
            {
                1
            });
            indexesList3.Add(new List<int>
            {
                2
            });
            indexesList3.Add(new List<int>
            {
                3
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Keima5)
        {
            List<List<int>> indexesList4 = eGroup.indexesList;
            indexesList4.Add(new List<int>
            {
                0
            });
            indexesList4.Add(new List<int>
            {
                1
            });
            indexesList4.Add(new List<int>
            {
                2
            });
            indexesList4.Add(new List<int>
            {
                3
            });
            indexesList4.Add(new List<int>
            {
                4
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Tobix3)
        {
            List<List<int>> indexesList5 = eGroup.indexesList;
            indexesList5.Add(new List<int>
            {
                0
            });
            indexesList5.Add(new List<int>
            {
                1
            });
            indexesList5.Add(new List<int>
            {
                2
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Tobix4)
        {
            List<List<int>> indexesList6 = eGroup.indexesList;
            indexesList6.Add(new List<int>
            {
                0
            });
            indexesList6.Add(new List<int>
            {
                1
            });
            indexesList6.Add(new List<int>
            {
                2
            });
            indexesList6.Add(new List<int>
            {
                3
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Takefu4)
        {
            List<List<int>> indexesList7 = eGroup.indexesList;
            indexesList7.Add(new List<int>
            {
                0,
                1
            });
            indexesList7.Add(new List<int>
            {
                2,
                3
            });
            return eGroup;
        }
        // Takefu5 splits unevenly: {0, 1} and then {2, 3, 4}.
        if (type == BlockType.ShapeType.Takefu5)
        {
            List<List<int>> indexesList8 = eGroup.indexesList;
            indexesList8.Add(new List<int>
            {
                0,
                1
            });
            indexesList8.Add(new List<int>
            {
                2,
                3,
                4
            });
            return eGroup;
        }
        // Takefu6 splits into two halves of three cells, {0, 1, 2} and {3, 4, 5}.
        if (type == BlockType.ShapeType.Takefu6)
        {
            List<List<int>> indexesList9 = eGroup.indexesList;
            indexesList9.Add(new List<int>
            {
                0,
                1,
                2
            });
            indexesList9.Add(new List<int>
            {
                3,
                4,
                5
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Mountain4)
        {
            List<List<int>> indexesList10 = eGroup.indexesList;
            indexesList10.Add(new List<int>
            {
                0
            });
            indexesList10.Add(new List<int>
            {
                1
            });
            indexesList10.Add(new List<int>
            {
                2
            });
            indexesList10.Add(new List<int>
            {
                3
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Mountain5)
        {
            List<List<int>> indexesList11 = eGroup.indexesList;
            indexesList11.Add(new List<int>
            {
                0
            });
            indexesList11.Add(new List<int>
            {
                1
            });
            indexesList11.Add(new List<int>
            {
                2
            });
            indexesList11.Add(new List<int>
            {
                3
            });
            indexesList11.Add(new List<int>
            {
                4
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Keima6)
        {
            List<List<int>> indexesList12 = eGroup.indexesList;
            indexesList12.Add(new List<int>
            {
                0
            });
            indexesList12.Add(new List<int>
            {
                1
            });
            indexesList12.Add(new List<int>
            {
                2
            });
            indexesList12.Add(new List<int>
            {
                3
            });
            indexesList12.Add(new List<int>
            {
                4
            });
            indexesList12.Add(new List<int>
            {
                5
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Keima7)
        {
            List<List<int>> indexesList13 = eGroup.indexesList;
            indexesList13.Add(new List<int>
            {
                0
            });
            indexesList13.Add(new List<int>
            {
                1
            });
            indexesList13.Add(new List<int>
            {
                2
            });
            indexesList13.Add(new List<int>
            {
                3
            });
            indexesList13.Add(new List<int>
            {
                4
            });
            indexesList13.Add(new List<int>
            {
                5
            });
            indexesList13.Add(new List<int>
            {
                6
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.Tobix5)
        {
            List<List<int>> indexesList14 = eGroup.indexesList;
            indexesList14.Add(new List<int>
            {
                0
            });
            indexesList14.Add(new List<int>
            {
                1
            });
            indexesList14.Add(new List<int>
            {
                2
            });
            indexesList14.Add(new List<int>
            {
                3
            });
            indexesList14.Add(new List<int>
            {
                4
            });
            return eGroup;
        }
        // Tobix6 gives six one-cell groups, {0} to {5}.
        if (type == BlockType.ShapeType.Tobix6)
        {
            List<List<int>> indexesList15 = eGroup.indexesList;
            indexesList15.Add(new List<int>
            {
                0
            });
            indexesList15.Add(new List<int>
            {
                1
            });
            indexesList15.Add(new List<int>
            {
                2
            });
            indexesList15.Add(new List<int>
            {
                3
            });
            indexesList15.Add(new List<int>
            {
                4
            });
            indexesList15.Add(new List<int>
            {
                5
            });
            return eGroup;
        }
        // Takefux6 gives three pairs: {0, 1}, {2, 3} and {4, 5}.
        if (type == BlockType.ShapeType.Takefux6)
        {
            List<List<int>> indexesList16 = eGroup.indexesList;
            indexesList16.Add(new List<int>
            {
                0,
                1
            });
            indexesList16.Add(new List<int>
            {
                2,
                3
            });
            indexesList16.Add(new List<int>
            {
                4,
                5
            });
            return eGroup;
        }
        // The J and ReverseJ shapes share one pattern. The groups are {0}, then {1, 4}, then 2 and
        // 3 with every index from 5 up to the last cell. For example, J9 gives {0}, {1, 4} and {2,
        // 3, 5, 6}, and J11 ends with {2, 3, 5, 6, 7, 8}.
        if (type == BlockType.ShapeType.J7)
        {
            List<List<int>> indexesList17 = eGroup.indexesList;
            indexesList17.Add(new List<int>
            {
                0
            });
            indexesList17.Add(new List<int>
            {
                1,
                4
            });
            indexesList17.Add(new List<int>
            {
                2,
                3
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.J8)
        {
            List<List<int>> indexesList18 = eGroup.indexesList;
            indexesList18.Add(new List<int>
            {
                0
            });
            indexesList18.Add(new List<int>
            {
                1,
                4
            });
            indexesList18.Add(new List<int>
            {
                2,
                3,
                5
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.J9)
        {
            List<List<int>> indexesList19 = eGroup.indexesList;
            indexesList19.Add(new List<int>
            {
                0
            });
            indexesList19.Add(new List<int>
            {
                1,
                4
            });
            indexesList19.Add(new List<int>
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
            List<List<int>> indexesList20 = eGroup.indexesList;
            indexesList20.Add(new List<int>
            {
                0
            });
            indexesList20.Add(new List<int>
            {
                1,
                4
            });
            indexesList20.Add(new List<int>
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
            List<List<int>> indexesList21 = eGroup.indexesList;
            indexesList21.Add(new List<int>
            {
                0
            });
            indexesList21.Add(new List<int>
            {
                1,
                4
            });
            indexesList21.Add(new List<int>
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
        // ReverseJ7 to ReverseJ11 split their cells the same way as J7 to J11.
        if (type == BlockType.ShapeType.ReverseJ7)
        {
            List<List<int>> indexesList22 = eGroup.indexesList;
            indexesList22.Add(new List<int>
            {
                0
            });
            indexesList22.Add(new List<int>
            {
                1,
                4
            });
            indexesList22.Add(new List<int>
            {
                2,
                3
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.ReverseJ8)
        {
            List<List<int>> indexesList23 = eGroup.indexesList;
            indexesList23.Add(new List<int>
            {
                0
            });
            indexesList23.Add(new List<int>
            {
                1,
                4
            });
            indexesList23.Add(new List<int>
            {
                2,
                3,
                5
            });
            return eGroup;
        }
        if (type == BlockType.ShapeType.ReverseJ9)
        {
            List<List<int>> indexesList24 = eGroup.indexesList;
            indexesList24.Add(new List<int>
            {
                0
            });
            indexesList24.Add(new List<int>
            {
                1,
                4
            });
            indexesList24.Add(new List<int>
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
            List<List<int>> indexesList25 = eGroup.indexesList;
            indexesList25.Add(new List<int>
            {
                0
            });
            indexesList25.Add(new List<int>
            {
                1,
                4
            });
            indexesList25.Add(new List<int>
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
            List<List<int>> indexesList26 = eGroup.indexesList;
            indexesList26.Add(new List<int>
            {
                0
            });
            indexesList26.Add(new List<int>
            {
                1,
                4
            });
            indexesList26.Add(new List<int>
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
        // This is the fallback for every other shape. It builds one group of indexes 0 to Count -
        // 1 taken from the element list for this shape and banType. Here banType affects only the
        // cell count, and an empty element list gives one empty group.
        List<Block.BlockElement> source = BlockType.BlockElements(type, banType);
        List<int> list = new List<int>();
        for (int i = 0; i < source.Count; i++)
        {
            list.Add(i);
        }
        eGroup.indexesList.Add(list);
        return eGroup;
    }

    /// <summary>
    /// This list holds the groups in order. Callers get a new list for each call, so nothing is
    /// shared between pieces.
    /// </summary>
    public List<List<int>> indexesList = new List<List<int>>();
}

/// <summary>
/// Holds the cell images of one piece and applies tint, alpha and gray to all of them together. It
/// can also keep the objects in bans upright while the piece turns.
/// </summary>
public class BlockGroup : MonoBehaviour
{
    public Block parentBlock;
    public List<GameObject> bans = new List<GameObject>();
    private bool isOnAutoRotate = false;

    /// <summary>
    /// While auto-rotate is on, this resets each entry in bans to identity rotation every frame.
    /// That cancels any rotation inherited from a parent, so the cells stay upright. Destroyed
    /// entries are skipped.
    /// </summary>
    void Update()
    {
        if (this.isOnAutoRotate)
        {
            foreach (GameObject item in this.bans)
            {
                if (item != null)
                {
                    item.transform.rotation = Quaternion.identity;
                }
            }
        }
    }

    public void StartAutoRotate()
    {
        this.isOnAutoRotate = true;
    }

    public void EndAutoRotate()
    {
        this.isOnAutoRotate = false;
    }

    /// <summary>
    /// Rotate does the same upright reset once, for a caller that doesn't want the per-frame loop.
    /// </summary>
    public void Rotate()
    {
        foreach (GameObject item in this.bans)
        {
            if (item != null)
            {
                item.transform.rotation = Quaternion.identity;
            }
        }
    }

    /// <summary>
    /// Uses the player colour with alpha fixed at 0.703125, which is 180/256, for a see-through
    /// version of the piece.
    /// </summary>
    public void SetAlphaColor(bool isBlack)
    {
        foreach (RawImage item in this.images)
        {
            Color black = ColorUtility.PlayerColor(isBlack);
            black.a = 0.703125f;
            item.color = black;
        }
    }

    public void SetColor(bool isBlack)
    {
        foreach (RawImage item in this.images)
        {
            // This replaces the whole colour, including alpha, so it undoes any earlier SetAlpha
            // or SetAlphaColor.
            item.color = ColorUtility.PlayerColor(isBlack);
        }
    }

    public void SetColor(Color color)
    {
        foreach (RawImage item in this.images)
        {
            item.color = color;
        }
    }

    /// <summary>
    /// Changes only the alpha channel and keeps each image's current RGB, so the tint should be set
    /// before the fade.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        foreach (RawImage item in this.images)
        {
            Color color = item.color;
            color.a = alpha;
            item.color = color;
        }
    }

    /// <summary>
    /// Replaces every image colour with the gray from ColorUtility, including alpha.
    /// </summary>
    public void SetNoColor()
    {
        foreach (RawImage item in this.images)
        {
            item.color = ColorUtility.GrayColor();
        }
    }

    /// <summary>
    /// If there is no DragAndDropItem on this object, the call does nothing.
    /// </summary>
    public void SetDragType(DragAndDropItem.DragType dragType)
    {
        DragAndDropItem component = base.GetComponent<DragAndDropItem>();
        if (component)
        {
            component.dragType = dragType;
        }
    }

    /// <summary>
    /// Returns a new list of the image GameObjects in the same order as images. Changing this list
    /// doesn't change the group.
    /// </summary>
    public List<GameObject> GetBlockList()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (RawImage item in this.images)
        {
            list.Add(item.gameObject);
        }
        return list;
    }

    /// <summary>
    /// These images are assigned in the inspector. Every colour method loops over this list.
    /// </summary>
    [SerializeField]
    private List<RawImage> images;
}
