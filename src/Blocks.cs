/*
 * Builds a pair of mirrored staircases of pooled physics tiles under this object, choosing one of
 * two layouts at random, and keeps the tiles' mass in step with the enlarge power-up. MakeTiles
 * releases the previous tiles and refills rigidbodyList. Reset runs on enable and freezes every
 * listed tile in place on the Enemy layer at mass 200, and OnDisable hides them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Blocks : Items
{
    /// <summary>
    /// Holds the Rigidbody2D of each tile placed by the current layout; the other methods act only
    /// on tiles in this list.
    /// </summary>
    [SerializeField] private List<Rigidbody2D> rigidbodyList;

    [SerializeField] private float startYLower;
    [SerializeField] private float startYUpper;

    [SerializeField] private int sizeBlock = 8;

    void OnEnable()
    {
        GameControl.OnEnlarge += SetRigidBodyMass;
        Reset();
    }

    void OnDisable()
    {
        GameControl.OnEnlarge -= SetRigidBodyMass;
        for (int i = 0; i < rigidbodyList.Count; i++)
            rigidbodyList[i].gameObject.SetActive(false);
    }

    /// <summary>
    /// The old tiles are unparented before the list is cleared, so they stop being children of this
    /// object. Random.Range(0, 2) returns 0 or 1, which gives each layout an even chance.
    /// </summary>
    public override void MakeTiles()
    {
        if (rigidbodyList == null)
            rigidbodyList = new List<Rigidbody2D>();

        for (int i = 0; i < rigidbodyList.Count; i++)
            rigidbodyList[i].gameObject.transform.parent = null;

        rigidbodyList.Clear();

        if (UnityEngine.Random.Range(0, 2) == 1)
            makeFlippedTiles();
        else
            makeBaseTiles();
    }

    /// <summary>
    /// Column i at x = i * 0.5 gets i + 1 tiles rising from startYLower, and its mirror at x = (8 -
    /// i) * 0.5 gets i + 1 tiles hanging from startYUpper; column 0 gets none, so 70 tiles in all.
    /// For i = 3, tiles sit at x = 1.5 from startYLower up to startYLower + 1.5, and at x = 2.5
    /// from startYUpper down to startYUpper - 1.5.
    /// </summary>
    public void makeBaseTiles()
    {
        float size = 0.5f;

        int last = 8;

        for (int i = 0; i < last; i++)
        {
            for (int j = 1; j < i + 1; j++)
            {
                GameObject g = ObjectPool.Instance.GetTile;
                g.transform.parent = gameObject.transform;
                g.transform.rotation = Quaternion.identity;
                g.transform.localPosition = new Vector3(i * size, this.startYLower + size * j);
                rigidbodyList.Add(g.GetComponent<Rigidbody2D>());

                GameObject g2 = ObjectPool.Instance.GetTile;
                g2.transform.parent = gameObject.transform;
                g2.transform.rotation = Quaternion.identity;
                g2.transform.localPosition = new Vector3(last * size - i * size, startYUpper - size * j);
                rigidbodyList.Add(g2.GetComponent<Rigidbody2D>());
            }

            if (i != 0)
            {
                GameObject g = ObjectPool.Instance.GetTile;
                g.transform.parent = gameObject.transform;
                g.transform.rotation = Quaternion.identity;
                g.transform.localPosition = new Vector3(i * size, this.startYLower);
                rigidbodyList.Add(g.GetComponent<Rigidbody2D>());

                GameObject g2 = ObjectPool.Instance.GetTile;
                g2.transform.parent = gameObject.transform;
                g2.transform.rotation = Quaternion.identity;
                g2.transform.localPosition = new Vector3(last * size - i * size, startYUpper);
                rigidbodyList.Add(g2.GetComponent<Rigidbody2D>());
            }
        }
    }

    /// <summary>
    /// Inverted layout: column i hangs i tiles down from startYUpper at x = i * 0.5, and its mirror
    /// stacks i tiles up from startYLower, for 56 tiles in all.
    /// </summary>
    public void makeFlippedTiles()
    {
        float size = 0.5f;

        int last = 8;

        for (int i = 0; i < last; i++)
        {
            for (int j = 0; j < i; j++)
            {
                GameObject g = ObjectPool.Instance.GetTile;
                g.transform.parent = gameObject.transform;
                g.transform.rotation = Quaternion.identity;
                g.transform.localPosition = new Vector3(i * size, startYUpper - size * j);
                rigidbodyList.Add(g.GetComponent<Rigidbody2D>());

                GameObject g2 = ObjectPool.Instance.GetTile;
                g2.transform.parent = gameObject.transform;
                g2.transform.rotation = Quaternion.identity;
                g2.transform.localPosition = new Vector3(last * size - i * size, startYLower + (size * j));
                rigidbodyList.Add(g2.GetComponent<Rigidbody2D>());
            }
        }
    }

    /// <summary>
    /// While enlarge is active every tile drops to mass 0.005; when it ends, only tiles still on
    /// the Enemy layer go back to 200.
    /// </summary>
    public override void SetRigidBodyMass(bool active)
    {
        base.SetRigidBodyMass(active);
        for (int i = 0; i < rigidbodyList.Count; i++)
        {
            if (active)
                rigidbodyList[i].mass = 0.005f;
            else if (rigidbodyList[i].gameObject.layer == LayerMask.NameToLayer("Enemy"))
                rigidbodyList[i].mass = 200;
        }
    }

    private void Reset()
    {
        for (int i = 0; i < rigidbodyList.Count; i++)
        {
            rigidbodyList[i].transform.rotation = Quaternion.identity;
            rigidbodyList[i].mass = 200;
            rigidbodyList[i].gameObject.layer = LayerMask.NameToLayer("Enemy");
            // The |= adds the position freezes and keeps any other constraint bits already set.
            rigidbodyList[i].constraints |= RigidbodyConstraints2D.FreezePositionY;
            rigidbodyList[i].constraints |= RigidbodyConstraints2D.FreezePositionX;
        }
    }
}
