/*
 * Scrolls an endless background made of two stacked pieces that share one mesh picked at random
 * from meshList. As the caller reports a rising y, ChangeBGPartPosition lifts whichever piece is
 * lower by 170 units, so the pieces leapfrog, and raises the trigger height by 85.
 * SetRandomBackground picks a new mesh, while RefreshBackground reapplies the current one; both
 * reset the positions and the trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundPart : MonoBehaviour
{
    private int _step = 105;
    public Transform part1;
    public Transform part2;
    public List<Mesh> meshList;

    /// <summary>
    /// Static, so every BackgroundPart shares it, and RefreshBackground reapplies whatever mesh any
    /// instance picked last.
    /// </summary>
    private static Mesh _currentMesh;

    MeshFilter meshPart1;
    MeshFilter meshPart2;

    void Start()
    {
        meshPart1 = part1.GetComponent<MeshFilter>();
        meshPart2 = part2.GetComponent<MeshFilter>();

        SetRandomBackground();
    }

    public void ChangeBGPartPosition(float y)
    {
        // Advances one step per call. Starting from 105, y = 110 lifts one piece and sets the next
        // trigger to 190; a y far past several triggers catches up only over later calls.
        if (y >= _step)
        {
            _step += 85;

            if (part1.position.y > part2.position.y)
            {
                part2.position += new Vector3(0, 170, 0);
            }
            else
            {
                part1.position += new Vector3(0, 170, 0);
            }
        }
    }

    public void RefreshBackground()
    {
        meshPart1.mesh = _currentMesh;
        meshPart2.mesh = _currentMesh;

        SetInitialPosition();
    }

    public void SetRandomBackground()
    {
        var bgFilterPart1 = part1.GetComponent<MeshFilter>();
        var bgFilterPart2 = part2.GetComponent<MeshFilter>();

        // Random.Range with ints excludes the upper bound, so any index of meshList can come up;
        // an empty list makes the indexer throw.
        _currentMesh = meshList[Random.Range(0, meshList.Count)];

        bgFilterPart1.mesh = _currentMesh;
        bgFilterPart2.mesh = _currentMesh;

        SetInitialPosition();
    }

    void SetInitialPosition()
    {
        part1.localPosition = new Vector3(0, 28, 26.2f);
        part2.localPosition = new Vector3(0, 112, 26.2f);
        _step = 105;
    }
}
