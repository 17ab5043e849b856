/*
 * Test button that uploads save data to the cloud. On success it writes the returned download code
 * into the input field. Errors and progress go to the text, and clicks are ignored while
 * SaveManager reports a server process running.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クラウドにセーブデータをアップロード
/// </summary>
public sealed class SaveManagerTestUpload : MonoBehaviour
{
    [SerializeField] private Button btn;
    [SerializeField] private InputField field;
    [SerializeField] private Text txt;

    void Start()
    {
        // アップロードボタンを有効にする
        btn.onClick.AddListener(ClickBtn);
    }

    private void ClickBtn()
    {
        if (!SaveManager.Instance.IsStartServerProcess)
        {
            // アップロード
            SaveManager.Instance.Upload(Success, Fail, Progress);
        }
    }

    private void Success(string downloadCoe)
    {
        field.text = downloadCoe;
    }

    private void Fail(string error)
    {
        txt.text = error;
    }

    private void Progress(int current, int max, float progress)
    {
        txt.text = $"Upload {current}/{max} {progress}";
    }
}
