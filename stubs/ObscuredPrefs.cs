// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): a working
// replacement over PlayerPrefs. A value is stored with the device id, encrypted with the crypto key
// and signed with it. A stored value changed outside calls onAlterationDetected and reads as the
// default; under Strict, a value saved on another device reads as the default.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public enum DeviceLockLevel { None, Strict }

        public static DeviceLockLevel lockToDevice = DeviceLockLevel.None;
        public static Action onAlterationDetected;
        static string cryptoKey = "ObscuredPrefs";

        public static void SetNewCryptoKey(string newKey) => cryptoKey = newKey;

        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

        public static void SetString(string key, string value)
        {
            var data = Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier + "\n" + value);
            PlayerPrefs.SetString(key, Convert.ToBase64String(Crypt(data)) + ":" + Sign(data));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            var stored = PlayerPrefs.GetString(key, null)?.Split(':');
            if (stored == null) return defaultValue;
            byte[] data = null;
            try { data = Crypt(Convert.FromBase64String(stored[0])); }
            catch (FormatException) { }
            if (data == null || stored.Length != 2 || Sign(data) != stored[1])
            {
                onAlterationDetected?.Invoke();
                return defaultValue;
            }
            var text = Encoding.UTF8.GetString(data);
            int end = text.IndexOf('\n');
            if (lockToDevice == DeviceLockLevel.Strict && text.Substring(0, end) != SystemInfo.deviceUniqueIdentifier) return defaultValue;
            return text.Substring(end + 1);
        }

        static byte[] Crypt(byte[] data)
        {
            var key = Encoding.UTF8.GetBytes(cryptoKey);
            var result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) result[i] = (byte)(data[i] ^ key[i % key.Length]);
            return result;
        }

        static string Sign(byte[] data) => Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(cryptoKey), data));
    }
}
