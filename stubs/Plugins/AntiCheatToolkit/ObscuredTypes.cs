// Stands in for CodeStage Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes):
// ObscuredInt holds a plain int, ObscuredString.EncryptDecrypt is a symmetric XOR with a key, and
// ObscuredPrefs keeps its device id in PlayerPrefs.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField]
        private int value;

        private ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public sealed class ObscuredString
    {
        private const string DefaultKey = "ObscuredKey";

        public static string EncryptDecrypt(string value)
        {
            return EncryptDecrypt(value, DefaultKey);
        }

        // XOR of each char with the key, so applying it twice with one key gives the value back.
        public static string EncryptDecrypt(string value, string key)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(key))
            {
                return value;
            }
            var result = new char[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                result[i] = (char)(value[i] ^ key[i % key.Length]);
            }
            return new string(result);
        }
    }

    public static class ObscuredPrefs
    {
        private const string DeviceIdKey = "ObscuredPrefs.DeviceId";

        // The device id, kept in PlayerPrefs once read, so it stays the same across runs.
        public static string DeviceId
        {
            get
            {
                if (!PlayerPrefs.HasKey(DeviceIdKey))
                {
                    PlayerPrefs.SetString(DeviceIdKey, SystemInfo.deviceUniqueIdentifier);
                    PlayerPrefs.Save();
                }
                return PlayerPrefs.GetString(DeviceIdKey);
            }
        }
    }
}
