/*
 * Test button that downloads save data from the cloud using the code typed in the field. Progress
 * and error messages are written to the text. Clicks are ignored while SaveManager reports a
 * server process running, and success takes no action here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クラウドからセーブデータのダウンロード
/// </summary>
public sealed class SaveManagerTestDownload : MonoBehaviour
{
    [SerializeField] private Button btn;
    [SerializeField] private InputField field;
    [SerializeField] private Text txt;

    void Start()
    {
        // ダウンロードボタンを有効にする
        btn.onClick.AddListener(ClickBtn);
    }

    private void ClickBtn()
    {
        if (!SaveManager.Instance.IsStartServerProcess)
        {
            // ダウンロード
            SaveManager.Instance.DownLoad(field.text, Success, Fail, Progress);
        }
    }

    private void Success()
    {
    }

    private void Fail(string error)
    {
        txt.text = error;
    }

    /// <summary>
    /// The text shows the step counter and raw progress value, for example "DownLoad 2/5 0.4".
    /// </summary>
    private void Progress(int current, int max, float progress)
    {
        txt.text = $"DownLoad {current}/{max} {progress}";
    }
}
