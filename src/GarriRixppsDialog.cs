/*
 * A dialog with a fixed row of buttons that show other apps' icons. The data arrives
 * asynchronously from GarriRixppsManager, and each button opens the URL of the app in its slot.
 * OpenDialog reshuffles the list on each opening after the first one that finds data loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class GarriRixppsDialog : MonoBehaviour
{
    [SerializeField]
    private Button[] btns = default;
    private List<GarriRixppsDataContent> datas = null;

    private void Start()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // Copied into a local so that each listener captures its own index rather than the
            // loop variable.
            var idx = i;
            btns[i].onClick.AddListener(() => OnClick(idx));
        }
        GarriRixppsManager.LoadDatas(LoadDatas);
    }

    private void LoadDatas(GarriRixppsDataContent[] appDatas)
    {
        this.datas = new List<GarriRixppsDataContent>(appDatas);
        SetData();
    }

    private void OnClick(int idx)
    {
        // Clicks made before the data arrive are ignored.
        if (datas != null)
        {
            Application.OpenURL(datas[idx].GetUrl());
        }
    }

    bool isFirstDisplay = true;

    public void OpenDialog()
    {
        if (datas != null)
        {
            if (isFirstDisplay == false)
            {
                ShuffleLoadData(datas);
            }
            isFirstDisplay = false;
        }
    }

    private void SetData()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // Needs at least as many entries as buttons. Extra entries appear only when a shuffle
            // moves them into the leading slots.
            btns[i].image.sprite = datas[i].Sprite;
        }
    }

    private void ShuffleLoadData(List<GarriRixppsDataContent> array)
    {
        int n = array.Count;
        System.Random rnd = new System.Random();
        // A Fisher–Yates shuffle over the whole list, after which the buttons are redrawn.
        while (1 < n)
        {
            n--;
            int k = rnd.Next(n + 1);
            GarriRixppsDataContent tmp = array[k];
            array[k] = array[n];
            array[n] = tmp;
        }

        SetData();
    }
}
