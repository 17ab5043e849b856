/*
 * A ScriptableObject holding the Slack channel, an encrypted token and the password that
 * Feedbacker uses to decrypt the token.
 */
using System;
using System.Linq;
using UnityEngine;

public sealed class FeedbackerSetting: ScriptableObject
{
    private const string PWS_CHARS = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

    public string SlackChannel;
    public string SlackTokenEncrypted;
    public string EncryptPassword;


    /// <summary>
    /// 暗号に使うパスワードを生成する
    /// </summary>
    /// <param name="length">生成するパスワードの数値、桁数か..</param>
    private string GeneratePassword(int length)
    {
        using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            var buffer = new byte[4];
            return string.Join("", Enumerable.Range(0, length).Select(_ =>
            {
                rng.GetBytes(buffer);
                // Each character takes a random 32-bit value modulo 62, the length of PWS_CHARS.
                // For example, 125 % 62 = 1 picks '1'.
                return PWS_CHARS[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)PWS_CHARS.Length)];
            }));
        }
    }
}
