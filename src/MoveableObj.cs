/*
 * Records a piece's starting position, rotation and sorting order in Start, and creates one false
 * flag per extra solution of the current level. It finds the play manager by the play_manager tag
 * and needs levelScriptCur already set by LevelScript. The piece must also carry a SpriteRenderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveableObj : MonoBehaviour
{
    public ANSWER_STATE isAnswer;
    public bool isIncreaseCorrPercent;
    public bool[] isIncreaseCorrExtraPercent;
    public bool isSymmetry;
    public bool is180Symmetry;
    public bool is90Symmetry;
    public bool is60Symmetry;
    public Vector3 originPostion;
    public Vector3 originAngel;
    public GameObject[] childObj;

    public int originLayer;
    public enum ANSWER_STATE
    {
        FALSE,
        EXTRA,
        TRUE,
        TRUE_EXTRA,
    }
    void Start()
    {
        PlayManagerScript playManager = GameObject.FindGameObjectWithTag("play_manager").GetComponent<PlayManagerScript>();
        originPostion = transform.position;
        originAngel = transform.rotation.eulerAngles;
        originLayer = GetComponent<SpriteRenderer>().sortingOrder;
        isIncreaseCorrExtraPercent = new bool[playManager.levelScriptCur.extraSolution.Length];
        for (int i = 0; i < isIncreaseCorrExtraPercent.Length; i++)
        {
            isIncreaseCorrExtraPercent[i] = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
