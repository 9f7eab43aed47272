/*
 * Works out how many grid nodes to use along X and Z so that a target node count fits the camera's
 * aspect ratio. Init takes the count from LevelGenerator and computes fractional column and row
 * counts, which GetCountX and GetCountZ turn into integers, so Init must run before those getters.
 * One instance survives scene loads, and later copies destroy themselves.
 */
using UnityEngine;

public class NodesGenerator : MonoBehaviour
{
    #region VARIABLES

    private const int DEFAULT_NODES_COUNTS = 240;

    private static NodesGenerator _instance;

    private int mNumberOfNodes;
    private float mNodesCountX;
    private float mNodesCountZ;

    #endregion

    #region PROPERTIES

    public static NodesGenerator Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<NodesGenerator>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Zero is never kept: both the getter and the setter turn it into the default of 240.
    /// </summary>
    public int NumberOfNodes
    {
        get
        {
            if (mNumberOfNodes == 0)
            {
                mNumberOfNodes = DEFAULT_NODES_COUNTS;
            }

            return mNumberOfNodes;
        }
        set
        {
            if (value == 0)
            {
                mNumberOfNodes = DEFAULT_NODES_COUNTS;
                return;
            }

            mNumberOfNodes = value;
        }
    }

    #endregion

    #region PUBLIC METHODS

    public void Init()
    {
        NumberOfNodes = LevelGenerator.Instance.GetNodecount();
        Debug.Log("<color=yellow> NumberOfNodes: " + NumberOfNodes + "</color>");
        FindSize();
    }

    public int GetCountX()
    {
        return (FindNearInt(mNodesCountX));
    }

    public int GetCountZ()
    {
        return (FindNearInt(mNodesCountZ));
    }

    #endregion

    #region MonoBehaviour callbacks

    void Awake()
    {
        if (_instance == null || _instance == this)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
            {
                Destroy(gameObject);
            }
        }
    }
    #endregion

    #region PRIVATE METHODS

    /// <summary>
    /// Solves X * Z = node count with X / Z equal to the screen ratio, e.g. 240 nodes at 1920x1080
    /// give Z about 11.62 and X about 20.65.
    /// </summary>
    private void FindSize()
    {
        float width = Camera.main.pixelWidth;
        float height = Camera.main.pixelHeight;
        float w2h = width / height;

        mNodesCountZ = Mathf.Sqrt(mNumberOfNodes / w2h);
        mNodesCountX = mNodesCountZ * w2h;
    }

    /// <summary>
    /// Truncates only when the value equals the X count exactly and otherwise rounds up, so with
    /// the numbers above X gives 20 and Z gives 12.
    /// </summary>
    private int FindNearInt(float value)
    {
        if (value == mNodesCountX)
        {
            return ((int)value);
        }

        return ((int)value) + 1;
    }

    #endregion
}
