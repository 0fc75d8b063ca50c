/*
 * Shows and hides the lucky ball and leaves its timing to MapRoot: Start asks MapRoot for the
 * first appearance, and each appearance asks for the next. A tap on the visible ball hides it and
 * opens the luck UI with a reward picked by weight.
 */
using System.Collections.Generic;
using UnityEngine;

// 幸运球：定时出现（子物体 Ball 显示），点中后按权重抽一个幸运奖励
public class ProjectSpecific : MonoBehaviour
{
    private GameObject _ball;

    private void Awake()
    {
        _ball = transform.Find("Ball").gameObject;
        _ball.SetActive(false);
    }

    private void Start()
    {
        GameController._instance._mapRoot.RandomInFirst();
    }

    public void movingBall()
    {
        _ball.SetActive(true);
        GameController._instance._mapRoot.RandomOutSomeTime();
    }

    public void StopMovingBall()
    {
        _ball.SetActive(false);
    }

    private void OnMouseDown()
    {
        List<RandomContentText> contents = GameDataUtils._randomContentText;
        if (!_ball.activeSelf || contents == null || contents.Count == 0)
        {
            return;
        }

        StopMovingBall();
        GameController._instance.OpenUILuck(PickContent(contents));
    }

    /*按 AllWeight 的权重抽取*/
    private RandomContentText PickContent(List<RandomContentText> contents)
    {
        Dictionary<string, float> weights = GameDataUtils._randomContent.AllWeight;
        float total = 0;
        for (int i = 0; i < contents.Count; i++)
        {
            total += GetWeight(weights, contents[i].StrID);
        }

        float r = Random.Range(0f, total);
        for (int i = 0; i < contents.Count; i++)
        {
            float w = GetWeight(weights, contents[i].StrID);
            // Walks the cumulative weights. With A=1 and B=3 the total is 4, and r = 2.5 skips A
            // (r becomes 1.5) and lands in B. Entries without a positive weight are never picked.
            if (w > 0 && r < w)
            {
                return contents[i];
            }

            r -= w;
        }

        // Reached when every weight is 0, or when r equals the total.
        return contents[contents.Count - 1];
    }

    private float GetWeight(Dictionary<string, float> weights, string strID)
    {
        float w;
        if (weights != null && strID != null && weights.TryGetValue(strID, out w))
        {
            return w;
        }

        return 0f;
    }
}
