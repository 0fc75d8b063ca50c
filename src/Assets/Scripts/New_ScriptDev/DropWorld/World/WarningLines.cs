/*
 * Shows a warning line for a moment and places queued cars along a row. Awake needs the children
 * WarningLine0 and WarningLine1 and hides both. ShowWarningEffect needs GameController._instance:
 * it shows one line and hides it 0.5 s later through the LogicScheduler, under a key per index, so
 * a repeat call replaces the pending hide.
 */
using UnityEngine;

// 警示线：压机前（0）和碎机前（1）的排队点，堵塞时显示对应警示线
public class WarningLines : MonoBehaviour
{
    // 排队点（世界坐标）。y 和间距满足 MapRoot.WaringFlowWillBeBlock 的判定：排队的车都在判定距离内
    public Vector3 MWarningPoint0 = new Vector3(0f, 6f, 0f);
    public Vector3 MWarningPoint1 = new Vector3(0f, 2f, 0f);
    public float QueueSpacing = 0.1f;

    private GameObject[] _warningLines;

    private void Awake()
    {
        _warningLines = new GameObject[2];
        for (int i = 0; i < _warningLines.Length; i++)
        {
            _warningLines[i] = transform.Find("WarningLine" + i).gameObject;
            _warningLines[i].SetActive(false);
        }
    }

    public void ShowWarningEffect(int index)
    {
        GameObject line = _warningLines[index];
        line.SetActive(true);
        GameController._instance.mLogicScheduler.Schedule(() => { line.SetActive(false); }, 0.5f,
            "HideWarningLine" + index);
    }

    /*第 index 辆排队车的位置*/
    public Vector3 QueuePoint(int lineIndex, int index)
    {
        Vector3 point = lineIndex == 0 ? MWarningPoint0 : MWarningPoint1;
        return new Vector3(point.x + index * QueueSpacing, point.y, point.z);
    }
}
