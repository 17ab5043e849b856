/*
 * Password-based symmetric encryption using RijndaelManaged in CBC mode with PKCS7 padding.
 * Encrypt derives the key from the password and a random salt with Rfc2898DeriveBytes, generates a
 * random IV, and returns salt, IV and ciphertext joined together. Decrypt splits that layout apart
 * again. The sizes are static and shared by all callers, so data must be decrypted with the same
 * settings that encrypted it.
 */
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace UnityCipher
{
    public sealed class RijndaelEncryption
    {
        //利用している献言をいくつかの初期値から独自によってのメインの暗号鍵の長さを変更して利用することが可能そのための関数が下記です
        private static int BufferKeySize = 32;
        private static int BlockSize = 256;
        private static int KeySize = 256;

        /// <summary>
        /// 独自暗号の鍵長を変更したい時利用する
        /// </summary>
        /// <param name="bufferKeySize">Initialization vector and password prefix size</param>
        public static void UpdateEncryptionKeySize(int bufferKeySize = 32, int blockSize = 256, int keySize = 256)
        {
            // BufferKeySize bytes serve as the salt, key and IV lengths. With the defaults, 32
            // bytes matches both the 256-bit key and the 256-bit block.
            BufferKeySize = bufferKeySize;
            BlockSize = blockSize;
            KeySize = keySize;
        }

        public static string Encrypt(string plane, string password)
        {
            // The plaintext is encoded as UTF-8, and the combined bytes are returned as Base64.
            return System.Convert.ToBase64String(Encrypt(System.Text.Encoding.UTF8.GetBytes(plane), password));
        }

        public static byte[] Encrypt(byte[] src, string password)
        {
            RijndaelManaged rijndael = SetupRijndaelManaged;
            // This constructor generates a random salt of BufferKeySize bytes, so every encryption
            // of the same input differs.
            var rfc = new Rfc2898DeriveBytes(password, BufferKeySize);
            byte[] saltBytes = new byte[BufferKeySize];
            saltBytes = rfc.Salt;
            byte[] passwordBytes = rfc.GetBytes(BufferKeySize);
            rijndael.Key = passwordBytes;
            rijndael.GenerateIV();

            using (ICryptoTransform encrypter = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV)) // 暗号化オブジェクトを作成
            {
                // 暗号化して暗号データを取得
                byte[] encrypted = encrypter.TransformFinalBlock(src, 0, src.Length);
                List<byte> combined = new List<byte>();

                // With the defaults, an 11-byte input yields 32 salt bytes, 32 IV bytes and one
                // padded 32-byte block, 96 bytes in all.
                combined.AddRange(saltBytes);
                combined.AddRange(rijndael.IV);
                combined.AddRange(encrypted);

                return combined.ToArray();
            }
        }

        public static string Decrypt(string encrtpted, string password)
        {
            // Reverses the string form of Encrypt: Base64 to bytes, then the decrypted bytes back
            // from UTF-8.
            byte[] changedByteData = Decrypt(System.Convert.FromBase64String(encrtpted), password);
            return System.Text.Encoding.UTF8.GetString(changedByteData);
        }

        public static byte[] Decrypt(byte[] src, string password)
        {
            RijndaelManaged rijndael = SetupRijndaelManaged;
            List<byte> encryptedConnectedData = new List<byte>(src);
            //一番初めにつながっているのがRfc2898のsafetyコード
            List<byte> salt = encryptedConnectedData.GetRange(0, BufferKeySize);

            //その次に接続されているのが初期化ベクトルです
            List<byte> initializationVector = encryptedConnectedData.GetRange(BufferKeySize, BufferKeySize);
            // The IV length must equal the block size in bytes, otherwise assigning it throws.
            rijndael.IV = initializationVector.ToArray();

            // The same salt and password reproduce the key that Encrypt derived.
            var rfc = new Rfc2898DeriveBytes(password, salt.ToArray());
            byte[] passwordBytes = rfc.GetBytes(BufferKeySize);
            rijndael.Key = passwordBytes;

            // Everything after the salt and IV is ciphertext. Input shorter than twice
            // BufferKeySize makes GetRange throw.
            byte[] encrypted = encryptedConnectedData.GetRange(BufferKeySize * 2, encryptedConnectedData.Count - BufferKeySize * 2).ToArray();

            using (ICryptoTransform decrypter = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV)) // 復号オブジェクトを作成
            {
                return decrypter.TransformFinalBlock(encrypted, 0, encrypted.Length);
            }
        }

        /// <summary>
        /// Each access builds a new instance, so no cipher state is carried between calls.
        /// </summary>
        private static RijndaelManaged SetupRijndaelManaged => new RijndaelManaged { BlockSize = BlockSize, KeySize = KeySize, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 };
        //CBCでやってみますかー　とりま

    }
}
